/*
 * One side of a friendship: UserId owns the row and FriendId is the other user, with an optional
 * remark name and avatar. Status is a signed byte exposed as FriendStatus through StatusEnum.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace IM_API.Models;

public partial class Friend
{
    public int Id { get; set; }

    public int UserId { get; set; }

    public int FriendId { get; set; }

    public string? RemarkName { get; set; }

    public sbyte Status { get; set; }

    [Column(TypeName = "datetime")]
    public DateTimeOffset Created { get; set; }

    public string? Avatar { get; set; }
    /// <summary>
    /// FriendNavigation resolves the FriendId user, while User below resolves the owner of the row.
    /// </summary>
    public virtual User FriendNavigation { get; set; } = null!;

    public virtual User User { get; set; } = null!;


    #region 枚举
    public FriendStatus StatusEnum
    {
        get => (FriendStatus)Status;
        set => Status = (sbyte)value;
    }
    #endregion
}
