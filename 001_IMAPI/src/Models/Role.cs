/*
 * Entity for a named role with an optional description. It links to the Admin records that carry
 * it and, through Permissionaroles, to permissions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace IM_API.Models;

public partial class Role
{
    public int Id { get; set; }

    public string Name { get; set; } = null!;

    public string? Description { get; set; }

    [Column(TypeName = "datetime")]
    public DateTimeOffset Created { get; set; }

    public virtual ICollection<Admin> Admins { get; set; } = new List<Admin>();

    public virtual ICollection<Permissionarole> Permissionaroles { get; set; } = new List<Permissionarole>();
}
