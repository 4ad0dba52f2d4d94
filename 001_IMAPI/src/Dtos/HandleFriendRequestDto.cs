/*
 * The same accept-or-reject choice, paired with the id of the request and carrying no validation
 * attributes.
 */
namespace IM_API.Dtos
{
    public class HandleFriendRequestDto
    {
        public int RequestId { get; set; }
        public HandleFriendRequestAction Action { get; set; }
        public string? RemarkName { get; set; }
    }
}
