/*
 * Domain event recording that a user joined a group, published under the type
 * "IM.GROUPS_MEMBER_ADD".
 */
namespace IM_API.Domain.Events;

/// <summary>
/// 加入群组
/// </summary>
public record GroupJoinEvent : DomainEvent
{
    public override string EventType => "IM.GROUPS_MEMBER_ADD";

    public int UserId { get; set; }

    public int GroupId { get; set; }
    
    /// <summary>
    /// Stays false unless the publisher sets it.
    /// </summary>
    public bool IsCreated { get; set; } = false;
}
