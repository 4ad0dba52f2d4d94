/*
 * Join entity that links one Permission to one Role by their ids.
 */
using System;

namespace IM_API.Models;

public partial class Permissionarole
{
    public int Id { get; set; }

    public int PermissionId { get; set; }

    public int RoleId { get; set; }

    public virtual Permission Permission { get; set; } = null!;

    public virtual Role Role { get; set; } = null!;
}
