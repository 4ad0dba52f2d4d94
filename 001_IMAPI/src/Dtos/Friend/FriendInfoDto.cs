/*
 * Record of one friend relationship: ids, status, remark name, avatar and nested user info.
 */
using System;
using IM_API.Dtos.User;
using IM_API.Models;

namespace IM_API.Dtos.Friend;

public record FriendInfoDto
{
	public int Id { get; init; }
	public int UserId { get; init; }
	public int FriendId { get; init; }
	public FriendStatus StatusEnum { get; init; }

	public DateTimeOffset Created { get; init; }

	public string RemarkName { get; init; }

	public string? Avatar { get; init; }

	public Dtos.User.UserInfoDto UserInfo { get; init; }

	public FriendInfoDto()
	{
		// Starts empty, so it is non-null unless an initializer overrides it.
		RemarkName = string.Empty;
	}
}
