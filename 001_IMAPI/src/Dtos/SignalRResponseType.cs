/*
 * Frame types for the WebSocket link, numbered 0 to 8. Each member carries a Description attribute
 * holding its own name in capitals, which code using reflection can read as a string label instead
 * of the number.
 */
using System.ComponentModel;
namespace IM_API.Dtos
{
    public enum SignalRResponseType
    {
        // WebSocket Frame Types
        [Description("MESSAGE")]
        MESSAGE = 0,

        [Description("AUTH")]
        AUTH = 1,

        [Description("HEARTBEAT")]
        HEARTBEAT = 2,

        [Description("MESSAGE_ACK")]
        MESSAGE_ACK = 3,

        [Description("MESSAGE_RECALL")]
        MESSAGE_RECALL = 4,

        [Description("FRIEND_REQUEST")]
        FRIEND_REQUEST = 5,

        [Description("GROUP_INVITE")]
        GROUP_INVITE = 6,

        [Description("SYSTEM_NOTICE")]
        SYSTEM_NOTICE = 7,

        [Description("ERROR")]
        ERROR = 8
    }
}
