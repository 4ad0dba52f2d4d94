/*
 * Domain event carrying a user's request to join a group, with optional description text and a
 * request state.
 */
using IM_API.Models;

namespace IM_API.Domain.Events;

/// <summary>
/// 请求加入群组
/// </summary>
public record GroupRequestEvent() : DomainEvent
{
    public override string EventType => "IM.GROUPS_GROUP_REQUEST";

    /// <summary>
    /// Only GroupId is init-only, so it is fixed once the record is built.
    /// </summary>
    public int GroupId { get; init; }

    public int UserId { get; set; }
    
    public string? Description { get; set; }

    public GroupRequestState Action { get; set; }
}
