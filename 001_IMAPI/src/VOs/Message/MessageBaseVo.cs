/*
 * Carries one chat message out to clients: sender id, name and avatar, a private receiver or a
 * group id, content, a sequence number, state, an optional referenced message id and a creation
 * time.
 */
using IM_API.Models;

namespace IM_API.VOs.Message
{
    /// <summary>
    /// 返回给客户端的消息
    /// </summary>
    public class MessageBaseVo
    {
        public int Id { get; set; }
        public MessageMsgType Type { get; set; }
        public int SenderId { get; set; }
        public string? SenderName { get; set; }
        public string? SenderAvatar { get; set; }
        /// <summary>
        /// 私聊的接收者
        /// </summary>
        public int? ReceiverUserId { get; set; }
        /// <summary>
        /// 群聊的群id
        /// </summary>
        public int? GroupId { get; set; }
        public string? Content { get; set; }
        public long SequenceId { get; set; }
        public MessageState Status { get; set; }
        public int? RefMessageId { get; set; }
        public string? DisplayName { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
    }
}
