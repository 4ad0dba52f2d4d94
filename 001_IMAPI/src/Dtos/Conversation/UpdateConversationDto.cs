using System;
using IM_API.Models;

namespace IM_API.Dtos.Conversation;

/// <summary>
/// 更新conversation
/// </summary>
public class UpdateConversationDto
{
	/// <summary>
	///  会话id
	/// </summary>
	public string StreamKey { get; set; }
	/// <summary>
	///  发送者id
	/// </summary>
	public int SenderId { get; set; }
	/// <summary>
	///  接收者id
	/// </summary>
	public int ReceiptId { get; set; }
	/// <summary>
	///  最后一条消息
	/// </summary>
	public string? LastMessage { get; set; }
	/// <summary>
	/// Sequence id of the last message, kept with its time so the conversation summary can be
	/// ordered.
	/// </summary>
	public long LastSequenceId { get; set; }
	public DateTimeOffset DateTime { get; set; }
}
