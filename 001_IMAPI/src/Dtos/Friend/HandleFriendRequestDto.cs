namespace IM_API.Dtos.Friend;

/// <summary>
///     处理好友请求
/// </summary>
public class HandleFriendRequestDto
{
	/// <summary>
	///     请求列表id
	/// </summary>
	public int RequestId { get; set; }

	/// <summary>
	///     存储操作表字段
	/// </summary>
	public HandleFriendRequestAction Action { get; set; }

	/// <summary>
	///     好友备注名
	/// </summary>
	public string? RemarkName { get; set; }
}
