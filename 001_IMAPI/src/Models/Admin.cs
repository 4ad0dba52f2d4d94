/*
 * Admin account row linked to a Role. State is stored as a signed byte, and StateEnum reads and
 * writes that same byte as an AdminState value.
 */
using System;

namespace IM_API.Models;

public partial class Admin
{
    public int Id { get; set; }

    public string Username { get; set; } = null!;

    public string Password { get; set; } = null!;

    public int RoleId { get; set; }

    public sbyte State { get; set; }

    public DateTimeOffset Created { get; set; }

    public DateTimeOffset Updated { get; set; }

    public virtual Role Role { get; set; } = null!;


    #region 枚举
    public AdminState StateEnum
    {
        get => (AdminState)State;
        set => State = (sbyte)value;
    }
    #endregion
}
