/*
 * Partial profile update with both fields optional. The nickname is limited to 20 characters and
 * the avatar has no length limit.
 */
using System.ComponentModel.DataAnnotations;

namespace IM_API.Dtos
{
    public class UpdateUserDto
    {
        [MaxLength(20, ErrorMessage = "昵称不能超过20字符")]
        public string? NickName { get; set; }
        public string? Avatar { get; set; }
    }
}
