using System.ComponentModel.DataAnnotations;

namespace IM_API.Dtos.Auth;

/// <summary>
///     RefreshDto
/// </summary>
public record RefreshDto([Required(ErrorMessage = "缺少RefreshToken")] string refreshToken);
