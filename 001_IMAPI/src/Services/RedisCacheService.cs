/*
 * Caches values as UTF-8 JSON in the distributed cache, with a one-hour default lifetime. User
 * records are kept under two keys: the id key holds the serialized User, and the username key
 * holds only the id string. GetUserCacheAsync and RemoveUserCacheAsync therefore read the id by
 * username first and then use the id key.
 */
using IM_API.Interface.Services;
using IM_API.Models;
using IM_API.Tools;
using Microsoft.Extensions.Caching.Distributed;
using System.Text.Json;

namespace IM_API.Services
{
    public class RedisCacheService : ICacheService
    {
        private readonly IDistributedCache _cache;
        public RedisCacheService(IDistributedCache cache) { _cache = cache; }

        public async Task<T> GetAsync<T>(string key)
        {
            var valueBytes = await _cache.GetAsync(key);
            // A missing or empty entry returns default(T), which is null for reference types and 0
            // for int.
            if (valueBytes == null || valueBytes.Length == 0)
                return default;
            return JsonSerializer.Deserialize<T>(valueBytes);
        }
        /// <summary>
        /// 通过用户名获取用户基本信息
        /// </summary>
        /// <param name="username">用户名</param>
        public async Task<User> GetUserCacheAsync(string username)
        {
            var usernameKey = RedisKeys.GetUserinfoKeyByUsername(username);
            var userid = await GetAsync<string>(usernameKey);
            if (userid == null) return null;
            var key = RedisKeys.GetUserinfoKey(userid);
            return await GetAsync<User>(key);
        }
        public async Task RemoveAsync(string key)
        {
            await _cache.RemoveAsync(key);
        }
        /// <summary>
        /// 通过用户名删除该用户信息缓存
        /// </summary>
        public async Task RemoveUserCacheAsync(string username)
        {
            var usernameKey = RedisKeys.GetUserinfoKeyByUsername(username);
            var userid = await GetAsync<string>(usernameKey);
            // Only the User entry under the id key is removed. The entry mapping the username to
            // the id stays until it expires.
            if (userid == null) return;
            var key = RedisKeys.GetUserinfoKey(userid);
            await RemoveAsync(key);
        }
        public async Task SetAsync<T>(string key, T value, TimeSpan? expiration = null)
        {
            // Without an explicit expiration, entries live one hour from now as an absolute
            // expiry, not a sliding one.
            var options = new DistributedCacheEntryOptions
            {
                AbsoluteExpirationRelativeToNow = expiration ?? TimeSpan.FromHours(1)
            };
            var valueBytes = JsonSerializer.SerializeToUtf8Bytes(value);
            await _cache.SetAsync(key, valueBytes, options);
        }
        /// <summary>
        /// 将用户信息放入缓存
        /// </summary>
        /// <param name="user">用户信息</param>
        public async Task SetUserCacheAsync(User user)
        {
            // Both entries get the default one-hour lifetime and are written in two separate
            // calls.
            var idKey = RedisKeys.GetUserinfoKey(user.Id.ToString());
            await SetAsync(idKey, user);
            var usernameKey = RedisKeys.GetUserinfoKeyByUsername(user.Username);
            await SetAsync(usernameKey,user.Id.ToString());

        }
    }
}
