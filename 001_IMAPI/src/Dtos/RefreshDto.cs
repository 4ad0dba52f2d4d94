/*
 * Positional record that holds a single refresh token string.
 */
namespace IM_API.Dtos
{
    public record RefreshDto(string refreshToken);
}
