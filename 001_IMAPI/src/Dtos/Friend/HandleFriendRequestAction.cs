/*
 * Action a user takes on a friend request, read from and written to JSON as the names Accept or
 * Reject.
 */
using System.Text.Json.Serialization;
namespace IM_API.Dtos.Friend
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum HandleFriendRequestAction
    {
        Accept,
        Reject,
    }
}
