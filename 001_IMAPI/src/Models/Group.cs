/*
 * Chat group row holding its master, permission setting, mute-all flag and status, each stored as
 * a signed byte and exposed through a casting enum property. It also keeps a summary of the
 * group's latest activity: the highest sequence id issued, the last message text, its sender name
 * and the update time. Collections of members and join requests hang off the group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace IM_API.Models;

public partial class Group
{
    public int Id { get; set; }

    public string Name { get; set; } = null!;

    /// <summary>
    /// 文本
    /// </summary>
    public string? Announcement { get; set; } = "暂无群公告，点击编辑添加。";

    public string? Avatar { get; set; }

    public int GroupMaster { get; set; }

    public sbyte Auhority { get; set; }

    public sbyte AllMembersBanned { get; set; }

    public sbyte Status { get; set; }

    [Column(TypeName = "datetime")]
    public DateTimeOffset Created { get; set; }

    /// <summary>
    /// Starts at 0 for a new group. Together with LastMessage, LastSenderName and LastUpdateTime
    /// below, it summarises the newest message.
    /// </summary>
    public long MaxSequenceId { get; set; } = 0;

    public string LastMessage { get; set; } = string.Empty;

    public string LastSenderName { get; set; } = string.Empty;

    /// <summary>
    /// The default comes from DateTime.UtcNow, which converts implicitly to a DateTimeOffset with a
    /// zero offset when the object is created.
    /// </summary>
    public DateTimeOffset LastUpdateTime { get; set; } = DateTime.UtcNow;



    public virtual User GroupMasterNavigation { get; set; } = null!;

    /// <summary>
    /// Both collections start empty rather than null, so code can add to them on a new Group
    /// without a null check.
    /// </summary>
    public virtual ICollection<GroupMember> GroupMembers { get; set; } = new List<GroupMember>();

    public virtual ICollection<GroupRequest> GroupRequests { get; set; } = new List<GroupRequest>();


    #region 枚举
    public GroupAuhority AuhorityEnum
    {
        get => (GroupAuhority)Auhority;
        set => Auhority = (sbyte)value;
    }


    /// <summary>
    /// 全员禁言
    /// </summary>
    public GroupAllMembersBanned AllMembersBannedEnum
    {
        // The cast does no range check, so a stored byte outside the defined members comes back as
        // an undefined GroupAllMembersBanned value.
        get => (GroupAllMembersBanned)AllMembersBanned;
        set => AllMembersBanned = (sbyte)value;
    }

    /// <summary>
    /// 状态
    /// </summary>
    public GroupStatus StatusEnum
    {
        get => ((GroupStatus)Status);
        set => Status = (sbyte)value;
    }
    #endregion
}
