using System.Diagnostics.CodeAnalysis;

namespace IM_API.Domain.Events;

/// <summary>
/// 邀请群组
/// </summary>
public record GroupInviteEvent() : DomainEvent
{
    /// <summary>
    /// The event type string is the routing name, so changing it breaks any consumer matching on
    /// it.
    /// </summary>
    public override string EventType => "IM.GROUPS_INVITE_ADD";

    /// <summary>
    /// Required, so construction fails at compile time unless Ids is set.
    /// </summary>
    public required List<int> Ids { get; init; }

    /// <summary>
    /// 群组id
    /// </summary>
    public int GroupId { get; init; }

    /// <summary>
    /// 要邀请用户的 Id
    /// </summary>
    public int UserId { get; init; }
}
