/*
 * Domain event for a friend request from one user to another; every property is init-only, so
 * fixed once built.
 */
namespace IM_API.Domain.Events;

/// <summary>
/// 请求添加好友
/// </summary>
public record RequestFriendEvent() : DomainEvent()
{
    public override string EventType => "IM.FRIENDS_FRIEND_REQUEST";
    
    public int FromUserId { get; init; }
    public int ToUserId { get; init; }
    public string? Description { get; init; }
}
