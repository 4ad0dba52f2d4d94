using IM_API.Models;
using System.Text.Json.Serialization;
namespace IM_API.Dtos.Conversation
{
    public class UpdateConversationDto
    {
        public int UserAId { get; set; }
        public int? UserBId { get; set; }
        public int? GroupId { get; set; }
        public ChatType ChatType { get; set; }
        public MsgChatType MsgChatType { get; set; }
        public string? LastMessage { get; set; }
        public DateTimeOffset? LastTime { get; set; }
        /// <summary>
        /// Both default to null, so a caller that leaves them out sends no value for them.
        /// </summary>
        public int? UnreadCount { get; set; } = null;
        public long? LastReadMsgId { get; set; } = null;
    }
    /// <summary>
    /// Written to JSON as "single" and "group", so renaming a member changes what clients see.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum MsgChatType
    {
        single,
        group
    }

}
