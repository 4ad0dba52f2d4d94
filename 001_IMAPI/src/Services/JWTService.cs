/*
 * Issues HMAC-SHA256 signed JWT access tokens using settings read once in the constructor.
 * CreateAccessTokenForUser works out the expiry and builds the subject, name and role claims. It
 * then hands them to GenerateAccessToken, which signs them with the configured key, issuer and
 * audience and writes the compact token string.
 */
using IM_API.Interface.Services;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;

namespace IM_API.Services
{
    public class JWTService : IJWTService
    {
        /// <summary>
        /// 获取配置文件
        /// </summary>
        private readonly IConfiguration _config;
        /// <summary>
        /// 认证钥匙
        /// </summary>
        private readonly string _key;
        /// <summary>
        /// 签发人
        /// </summary>
        private readonly string _issuer;
        /// <summary>
        /// 受众
        /// </summary>
        private readonly string _audience;
        /// <summary>
        /// Token过期时间
        /// </summary>
        private readonly int _accessMinutes;
        /// <summary>
        /// Reads the Jwt section once. The lifetime falls back to 15 minutes when
        /// AccessTokenMinutes is missing, and int.Parse throws during construction if the value is
        /// present but not a whole number.
        /// </summary>
        public JWTService(IConfiguration config) {
            _config= config;
            _key = _config["Jwt:Key"];
            _issuer = _config["Jwt:Issuer"];
            _audience = _config["Jwt:Audience"];
            _accessMinutes = int.Parse(_config["Jwt:AccessTokenMinutes"]?? "15");
        }
        /// <summary>
        /// 生成访问令牌
        /// </summary>
        /// <param name="claims">声明（需要保存的数据）</param>
        /// <param name="expiresAt">过期时间</param>
        /// <returns>Token</returns>
        public string GenerateAccessToken(IEnumerable<Claim> claims, DateTime expiresAt)
        {
            // 创建签名凭证（对称密钥，HmacSha256算法）
            var keyBytes = Encoding.UTF8.GetBytes(_key);
            // Every token is signed with the same UTF-8 bytes of Jwt:Key, so whatever validates
            // these tokens must use the identical key, issuer and audience.
            var creds = new SigningCredentials(
                new SymmetricSecurityKey(keyBytes),
                SecurityAlgorithms.HmacSha256
            );

            // 创建JWT令牌（包含签发人、受众、声明、过期时间和签名凭证）
            var token = new JwtSecurityToken(
                issuer: _issuer,    // 令牌签发者
                audience: _audience, // 令牌接收者
                claims: claims,     // 要包含的声明（如用户ID、角色等）
                expires: expiresAt, // 过期时间
                signingCredentials: creds // 签名凭证（确保令牌不被篡改）
            );

            // 将令牌对象转换为字符串（可直接用于HTTP请求）
            var handler = new JwtSecurityTokenHandler();
            // WriteToken produces the compact header.payload.signature form that can be sent in an
            // Authorization header.
            return handler.WriteToken(token);
        }

        /// <summary>
        /// 根据用户信息自动生成声明并创建访问令牌
        /// </summary>
        /// <param name="userId">用户ID（必填）</param>
        /// <param name="username">用户名</param>
        /// <param name="role">角色（如"Admin""User"）</param>
        /// <returns>生成的令牌及过期时间</returns>
        public (string token, DateTime expiresAt) CreateAccessTokenForUser(int userId, string username, string role)
        {
            // 1. 计算过期时间（基于配置的过期时长）
            var expiresAt = DateTime.Now.AddMinutes(_accessMinutes);

            // 2. 生成默认声明（包含用户核心信息）
            // 声明（Claims）是JWT令牌中携带的信息，用于标识用户身份和权限
            var claims = new[]
            {
                new Claim("sub", userId.ToString()),           // 主题（Subject）：用户唯一标识（如用户ID）
                new Claim(System.Security.Claims.ClaimTypes.Name, username), // 用户名（自动映射到前端可读属性）
                new Claim(System.Security.Claims.ClaimTypes.Role, role)     // 用户角色（用于权限控制）
            };

            // 3. 调用通用方法生成令牌
            var token = GenerateAccessToken(claims, expiresAt);

            // The expiry is returned with the token so the caller can report it. With the default
            // of 15 minutes, a token created at 10:00 local time expires at 10:15.
            return (token, expiresAt);
        }
    }
}
