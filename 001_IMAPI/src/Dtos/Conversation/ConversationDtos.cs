/*
 * Chat kind for conversation DTOs, written to JSON by member name rather than by number.
 */
using IM_API.Models;
using System.Text.Json.Serialization;
namespace IM_API.Dtos.Conversation
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum MsgChatType
    {
        single,
        group
    }

}
