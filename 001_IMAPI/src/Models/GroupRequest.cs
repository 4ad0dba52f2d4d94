/*
 * Join request for a group by UserId, with a required description and an optional inviting user
 * id. State is a signed byte read and written through StateEnum as a GroupRequestState.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace IM_API.Models;

public partial class GroupRequest
{
    public int Id { get; set; }

    public int GroupId { get; set; }

    public int UserId { get; set; }

    public string Description { get; set; } = null!;

    /// <summary>
    /// 邀请用户的id，如果为-1则表示是申请入群
    /// </summary>
    public int? InviteUserId { get; set; }

    public sbyte State { get; set; }

    [Column(TypeName = "datetime")]
    public DateTimeOffset Created { get; set; }

    public virtual Group Group { get; set; } = null!;

    public virtual User User { get; set; } = null!;


    #region 枚举
    /// <summary>
    /// The cast performs no range check, so any stored byte value comes back as a
    /// GroupRequestState, defined or not.
    /// </summary>
    public GroupRequestState StateEnum
    {
        get => (GroupRequestState)State;
        set => State = (sbyte)value;
    }
    #endregion
}
