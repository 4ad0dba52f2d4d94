/*
 * Issues, checks and revokes refresh tokens kept in Redis. CreateRefreshTokenAsync stores a random
 * token as the key, with a JSON value holding the user id and creation time, and the key expires
 * after the configured number of days. ValidateRefreshTokenAsync reads that key back and extracts
 * the user id, and RevokeRefreshTokenAsync deletes it. The three methods share only the Redis
 * database and the lifetime read once in the constructor.
 */
using System.Security.Cryptography;
using System.Text.Json;
using IM_API.Interface.Services;
using Microsoft.Extensions.Caching.Distributed;
using Newtonsoft.Json;
using StackExchange.Redis;

namespace IM_API.Services
{
    public class RedisRefreshTokenService : IRefreshTokenService
    {
        private readonly ILogger<RedisRefreshTokenService> _logger;
        
        private readonly IDatabase _db;

        private IConfiguration configuration;

        private readonly TimeSpan _refreshTTL;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="multiplexer"></param>
        /// <param name="configuration"></param>
        public RedisRefreshTokenService(ILogger<RedisRefreshTokenService> logger, IConnectionMultiplexer multiplexer , IConfiguration configuration)
        {
            _logger = logger;
            //初始化Redis数据库  -1 表示默认数据库
            _db = multiplexer.GetDatabase(-1);
            this.configuration = configuration;

            //获取刷新的周期
            int days = int.Parse(this.configuration["Jwt:RefreshTokenDays"] ?? "30");
            // Jwt:RefreshTokenDays falls back to 30 when missing, giving a 30-day lifetime. A
            // value that is not an integer makes int.Parse throw, so construction fails.
            _refreshTTL = TimeSpan.FromDays(days);
        }

        /// <summary>
        /// Thirty-two bytes from the cryptographic generator encode to a 44-character Base64 string
        /// that ends in one '=' pad.
        /// </summary>
        private static string GenerateTokenStr()
        {
            //生成 32 字节的随机字节数组
            //转成base64
            byte[] bytes = RandomNumberGenerator.GetBytes(32);
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// 创建刷新令牌
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<string> CreateRefreshTokenAsync(int userId,CancellationToken ct = default)
        {
            string token = GenerateTokenStr();
            var payload = new { UserId = userId, CreatedAt = DateTime.Now };
            string json = JsonConvert.SerializeObject(payload);
            // The token itself is the Redis key, so validation and revocation need only the token
            // string. The expiry makes Redis drop the entry once the lifetime has passed.
            await _db.StringSetAsync(
                token,
                json,
                expiry:_refreshTTL);

            return token;
        }

        public async Task RevokeRefreshTokenAsync(string token,CancellationToken ct = default)
        {
            await _db.KeyDeleteAsync(token);
        }

        /// <summary>
        /// Returns (false, -1) when the key is missing or empty, or when the stored JSON cannot be
        /// parsed or lacks an integer UserId. Otherwise it returns (true, id).
        /// </summary>
        public async Task<(bool valid, int userId)> ValidateRefreshTokenAsync(string token, CancellationToken ct = default)
        {
            var json = await _db.StringGetAsync(token);
            if (json.IsNullOrEmpty) return (false, -1);

            try
            {
                // The value was written by Newtonsoft, which with default settings keeps the
                // anonymous object's property casing, so the lookup of "UserId" here matches.
                using var doc = JsonDocument.Parse(json.ToString());
                var userId = doc.RootElement.GetProperty("UserId").GetInt32();
                return (true, userId);
            }
            catch
            {
                return (false, -1);
            }
        }
    }
}
