/*
 * Membership row joining one User to one Group, with navigations to both sides. Role is stored as
 * a signed byte, and RoleEnum reads or writes it as a GroupMemberRole.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace IM_API.Models;

public partial class GroupMember
{
    public int Id { get; set; }

    public int UserId { get; set; }

    public int GroupId { get; set; }

    public sbyte Role { get; set; }

    [Column(TypeName = "datetime")]
    public DateTimeOffset Created { get; set; }

    public virtual Group Group { get; set; } = null!;

    public virtual User User { get; set; } = null!;


    #region 枚举
    public GroupMemberRole RoleEnum
    {
        get => (GroupMemberRole)Role;
        set => Role = (sbyte)value;
    }
    #endregion
}
