using System.ComponentModel.DataAnnotations;

namespace IM_API.Dtos.Friend;

/// <summary>
///     好友请求Dto
/// </summary>
public class FriendRequestDto
{
	/// <summary>
	///   发送人id
	/// </summary>
	public int? FromUserId { get; set; }
	
	
	/// <summary>
	///     请求人
	/// </summary>
	public int ToUserId { get; set; }

	/// <summary>
	///   请求备注名
	/// </summary>
	[Required(ErrorMessage = "备注名必填")]
	[StringLength(20, ErrorMessage = "备注名不能超过20位字符")]
	public string RemarkName { get; set; }
	/// <summary>
	///     好友请求描述
	/// </summary>
	[StringLength(50, ErrorMessage = "描述不能超过50字符")]
	public string? Description { get; set; }
}
