/*
 * Entity for a named permission with integer type and code values. Its Permissionaroles collection
 * is the same kind that Role holds, so the two entities meet through it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace IM_API.Models;

public partial class Permission
{
    public int Id { get; set; }

    public string Name { get; set; } = null!;

    public int Ptype { get; set; }

    public int Code { get; set; }

    [Column(TypeName = "datetime")]
    public DateTimeOffset Created { get; set; }

    public virtual ICollection<Permissionarole> Permissionaroles { get; set; } = new List<Permissionarole>();
}
