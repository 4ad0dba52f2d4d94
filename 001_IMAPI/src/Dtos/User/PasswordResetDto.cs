/*
 * A password-change request. Only the new password has a length cap, and the properties are
 * init-only.
 */
using System.ComponentModel.DataAnnotations;

namespace IM_API.Dtos.User
{
    public record PasswordResetDto
    {
        [Required(ErrorMessage ="旧密码不能为空")]
        public string OldPassword { get; init; } = null!;
        [Required(ErrorMessage ="新密码不能为空")]
        [MaxLength(50,ErrorMessage ="密码不能超过50个字符")]
        public string Password { get; init; } = null!;
    }
}
