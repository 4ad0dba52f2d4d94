using IM_API.Models;

namespace IM_API.Dtos.Conversation;

/// <summary>
///     清空消息请求模型
/// </summary>
public class ClearConversationsDto
{
	/// <summary>
	///     用户ID
	/// </summary>
	public int UserId { get; set; }

	/// <summary>
	///     聊天类型
	/// </summary>
	public MsgChatType ChatType { get; set; }

	/// <summary>
	///     目标ID
	/// </summary>
	public int TargetId { get; set; }
}
