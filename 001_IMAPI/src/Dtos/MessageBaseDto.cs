/*
 * An inbound chat message handled by ChatHub.SendMessage. ChatType, which defaults to PRIVATE,
 * selects private or group delivery to ReceiverId, and Content is the only settable property.
 */
using IM_API.Models;

namespace IM_API.Dtos
{
    public record MessageBaseDto
    {

        public MessageMsgType Type { get; init; } = MessageMsgType.Text;
        public Models.ChatType ChatType { get; init; } = Models.ChatType.PRIVATE;
        public Guid MsgId { get; init; }
        public int SenderId { get; init; }
        public int ReceiverId { get; init; }
        public string? Content { get; set; } = null;
        public DateTimeOffset TimeStamp { get; init; }

    }
}
