/*
 * A client's answer to a friend request: Accept (0) or Reject (1), with an optional remark name of
 * at most 20 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace IM_API.Dtos
{
    public enum HandleFriendRequestAction
    {
        Accept, Reject
    }
    public record FriendRequestHandleDto
    {
        [Required(ErrorMessage = "操作必填")]
        public HandleFriendRequestAction Action { get; init; }
        [StringLength(20, ErrorMessage = "备注名最大20个字符")]
        public string? RemarkName { get; init; }
    }
}
