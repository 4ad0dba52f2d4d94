/*
 * Login result: the user's profile, an access token, a refresh token and the ExpireAt time. All
 * four are set through the constructor.
 */
namespace IM_API.Dtos
{
    public class LoginDto
    {
        public LoginDto(UserInfoDto userInfo, string token, string refreshToken, DateTime expireAt)
        {
            this.userInfo = userInfo;
            Token = token;
            RefreshToken = refreshToken;
            ExpireAt = expireAt;
        }

        public UserInfoDto userInfo { get; set; }
        public string Token { get; set; }
        public string RefreshToken { get; set; }
        public DateTime ExpireAt { get; set; }
    }
}
