/*
 * Event for a change to a group invite, naming the invitee, inviter, invite, group and resulting
 * state.
 */
using IM_API.Models;

namespace IM_API.Domain.Events;

public record GroupInviteActionUpdateEvent : DomainEvent
{
    public override string EventType => "IM.GROUPS_INVITE_UPDATE";

    /// <summary>
    ///  被邀请人
    /// </summary>
    public int UserId { get; set; }
    /// <summary>
    ///  邀请人
    /// </summary>
    public int InviteUserId { get; set; }
    /// <summary>
    ///  本条邀请Id
    /// </summary>
    public int InviteId { get; set; }
    public int GroupId { get; set; }
    /// <summary>
    /// Settable, unlike the init-only base properties.
    /// </summary>
    public GroupRequestState Action { get; set; }
    
}
