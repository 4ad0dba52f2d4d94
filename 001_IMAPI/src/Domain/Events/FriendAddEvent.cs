using System;
using IM_API.Dtos.Friend;

namespace IM_API.Domain.Events;

/// <summary>
///    好友添加事件
/// </summary>
public record FriendAddEvent : DomainEvent
{
	/// <summary>
	/// Fixed type string that consumers use to tell events apart, so changing it breaks their
	/// routing.
	/// </summary>
	public override string EventType => "IM.FRIENDS_FRIEND_ADD";
	/// <summary>
	/// 请求人
	/// </summary>
	public int RequestUserId { get; init; }
	
	/// <summary>
	///    请求人的备注名
	/// </summary>
	public string requestUserRemarkname { get; init; }

	/// <summary>
	///  响应人
	/// </summary>
	public int ResponseUserId { get; init; }
	
	/// <summary>
	/// 请求体
	/// </summary>
	public FriendRequestDto RequestInfo { get; init; }
	
	/// <summary>
	/// 请求时间
	/// </summary>
	public DateTimeOffset Created { get; init; }
}
