/*
 * Body of a friend request from one user to another. The remark name is required and at most 20
 * characters, the optional description is capped at 50, and the user ids carry no validation
 * attributes.
 */
using System.ComponentModel.DataAnnotations;

namespace IM_API.Dtos
{
    public class FriendRequestDto
    {
        public int FromUserId { get; set; }
        public int ToUserId { get; set; }
        [Required(ErrorMessage ="备注名必填")]
        [StringLength(20,ErrorMessage = "备注名不能超过20位字符")]
        public string RemarkName { get; set; }
        [StringLength(50,ErrorMessage = "描述不能超过50字符")]
        public string? Description { get; set; }
    }
}
