/*
 * Password change request. Both passwords are required, but only the new one is limited to 50
 * characters.
 */
using System.ComponentModel.DataAnnotations;

namespace IM_API.Dtos
{
    public record PasswordResetDto
    {
        [Required(ErrorMessage = "旧密码不能为空")]
        public string OldPassword { get; init; }

        [Required(ErrorMessage = "新密码不能为空")]
        [MaxLength(50, ErrorMessage = "密码不能超过50个字符")]
        public string Password { get; init; }
    }
}
