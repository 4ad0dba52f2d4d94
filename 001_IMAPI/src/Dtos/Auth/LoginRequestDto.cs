using System.ComponentModel.DataAnnotations;

namespace IM_API.Dtos.Auth;

/// <summary>
/// 登录
/// </summary>
public class LoginRequestDto
{
	/// <summary>
	///     用户名称
	/// </summary>
	[Required(ErrorMessage = "用户名不能为空")]
	[StringLength(20, ErrorMessage = "用户名不能超过20字符")]
	[RegularExpression(@"^[A-Za-z0-9]+$", ErrorMessage = "用户名只能为英文或数字")]
	public string Username { get; set; }

	/// <summary>
	///     密码
	/// </summary>
	[Required(ErrorMessage = "密码不能为空")]
	[StringLength(50, ErrorMessage = "密码不能超过50字符")]
	public string Password { get; set; }
}
