using System.Text.Json.Serialization;
namespace IM_API.Dtos.Friend
{
    public class FriendRequestDto
    {

        public int ToUserId { get; set; }
        public string? RemarkName { get; set; }
    }
    /// <summary>
    /// Exchanged as "Accept"/"Reject" strings rather than numbers.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum HandleFriendRequestAction
    {
        Accept,
        Reject,
    }
    public class HandleFriendRequestDto
    {
        public int FriendRequestId { get; set; }
        public HandleFriendRequestAction Action { get; set; }
        /// <summary>
        /// Null when the accepting user gives no remark.
        /// </summary>
        public string? RemarkName { get; set; } = null;
    }
}
