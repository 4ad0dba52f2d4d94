/*
 * A profile edit request with a nullable nickname and avatar. The null! initialisers still leave
 * both null when the client omits them.
 */
using System.ComponentModel.DataAnnotations;

namespace IM_API.Dtos.User
{
    /// <summary>
    /// 补充用户数据的模型
    /// </summary>
    public class UpdateUserDto
    {
        [MaxLength(20,ErrorMessage ="昵称不能超过50字符")]
        public string? NickName { get; set; } = null!;
        public string? Avatar { get; set; } = null!;

        public UpdateUserDto() { }
    }
}
