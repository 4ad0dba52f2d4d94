/*
 * Refresh token lifecycle: create one for a user, validate one to get a flag and its owning user
 * id, and revoke one. Every call takes an optional cancellation token.
 */
namespace IM_API.Interface.Services
{
    public interface IRefreshTokenService
    {
        Task<string> CreateRefreshTokenAsync(int userId, CancellationToken ct = default);

        Task<(bool valid, int userId)> ValidateRefreshTokenAsync(string token, CancellationToken ct = default);

        Task RevokeRefreshTokenAsync(string token, CancellationToken ct = default);
    }
}
