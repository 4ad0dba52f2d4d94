/*
 * View model for one entry in the conversation list, filled by ConversationService.ToVoListAsync.
 */
using IM_API.Models;

namespace IM_API.VOs.Conversation
{
    /// <summary>
    /// 会话列表项：UserId 一方看到的会话，Target 为对方用户或群聊
    /// </summary>
    public class ConversationVo
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public int TargetId { get; set; }
        public ChatType ChatType { get; set; }
        public string StreamKey { get; set; } = null!;
        public string? LastMessage { get; set; }
        /// <summary>
        /// 群聊为群最后一条消息的序列号
        /// </summary>
        public long? LastSequenceId { get; set; }
        /// <summary>
        /// For group chats UnreadCount is recomputed from LastSequenceId and this position; for
        /// private chats both come straight from the stored row.
        /// </summary>
        public long? LastReadSequenceId { get; set; }
        public int UnreadCount { get; set; }
        public DateTimeOffset DateTime { get; set; }
        public string? TargetName { get; set; }
        public string? TargetAvatar { get; set; }
    }
}
