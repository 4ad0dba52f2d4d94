/*
 * Response object built in a single step from user info, tokens and an expiry.
 */
using IM_API.Dtos.User;

namespace IM_API.VOs.Auth
{
    /// <summary>
    /// 登录/刷新结果：用户信息、访问令牌、刷新令牌与过期时间
    /// </summary>
    public class LoginVo
    {
        /// <summary>
        /// The constructor requires all four values; ExpireAt is a plain DateTime without an
        /// offset.
        /// </summary>
        public LoginVo(UserInfoDto userInfo, string token, string refreshToken, DateTime expireAt)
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
