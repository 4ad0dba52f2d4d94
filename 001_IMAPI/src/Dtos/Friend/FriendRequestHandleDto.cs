/*
 * Input for handling a friend request: a required action plus an optional remark name of at most
 * 20 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace IM_API.Dtos.Friend;

public record FriendRequestHandleDto
{
	/// <summary>
	/// 操作枚举
	/// </summary>
	[Required(ErrorMessage = "操作必填")]
	public HandleFriendRequestAction Action { get; init; }

	/// <summary>
	/// 我要添加该好友的备注名
	/// </summary>
	[StringLength(20, ErrorMessage = "备注名最大20个字符")]
	public string? RemarkName { get; init; }
}
