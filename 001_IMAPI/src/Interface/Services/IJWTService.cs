/*
 * Token contract that builds a token from given claims and an expiry, or builds a user's access
 * token and returns it together with its expiry time.
 */
using System.Security.Claims;

namespace IM_API.Interface.Services
{
    public interface IJWTService
    {
        string GenerateAccessToken(IEnumerable<Claim> claims, DateTime expiresAt);

        (string token, DateTime expiresAt) CreateAccessTokenForUser(int userId, string username, string role);

    }

}
