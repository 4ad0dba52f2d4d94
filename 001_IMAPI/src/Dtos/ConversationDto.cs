/*
 * Conversation as returned to clients. It holds the stored row's unread count, read position and
 * last message, plus the target's display name, avatar and last read message.
 */
namespace IM_API.Dtos
{
    public class ConversationDto
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public int TargetId { get; set; }
        public string? LastMessage { get; set; } = null;
        public int? LastReadMessageId { get; set; }
        public int UnreadCount { get; set; }
        /// <summary>
        /// DateTime is a plain wrapper over this backing field and stays null until set.
        /// </summary>
        private DateTime? dateTime = null;
        public DateTime? DateTime { get => dateTime; set => dateTime = value; }
        public int ChatType { get; set; }

        //新增实体
        public string TargetName { get; set; }
        public string? TargetAvatar { get; set; }
        public MessageBaseDto? LastReadMessage { get; set; }
    }
}
