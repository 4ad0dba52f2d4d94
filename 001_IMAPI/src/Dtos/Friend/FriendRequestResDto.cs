using System;
using IM_API.Models;

namespace IM_API.Dtos.Friend;

/// <summary>
/// 好友请求响应Dto
/// </summary>
public class FriendRequestResDto
{
	/// <summary>
	/// 好友请求表中的id
	/// </summary>
	public int Id { get; set; }

	/// <summary>
	/// 发起请求的人
	/// </summary>
	public int RequestUser { get; set; }

	/// <summary>
	/// 接收请求人
	/// </summary>
	public int ResponseUser { get; set; }

	/// <summary>
	/// 发起请求人头像
	/// </summary>
	public string? Avatar { get; set; }

	/// <summary>
	/// 发起请求人的昵称
	/// </summary>
	public string? NickName { get; set; }

	/// <summary>
	/// 设置添加好友时间
	/// </summary>
	public DateTimeOffset Created { get; set; }

	/// <summary>
	/// 请求验证描述
	/// </summary>
	public string Description { get; set; }

	/// <summary>
	///     好友请求状态
	/// </summary>
	public FriendRequestState State { get; set; }
}
