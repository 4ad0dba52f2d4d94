/*
 * Cache contract with generic keyed get, set and remove and an optional expiry, plus User helpers
 * that look up entries by username.
 */
using IM_API.Models;

namespace IM_API.Interface.Services
{
    public interface ICacheService
    {
        Task SetAsync<T>(string key, T value, TimeSpan? expiration = null);

        Task<T?> GetAsync<T>(string key);

        Task RemoveAsync(string key);

        Task SetUserCacheAsync(User user);

        Task<User?> GetUserCacheAsync(string username);

        Task RemoveUserCacheAsync(string username);
    }

}
