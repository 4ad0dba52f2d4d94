/*
 * Reads and updates users, with Redis caching in front of the database through ICacheService.
 * Lookups by id, by username and in bulk try the cache first, fall back to the database on a miss,
 * then write the loaded user back with SetUserCacheAsync. Online-status and profile updates save
 * to the database first and then rewrite the cache, so later cached reads see the new values.
 * Results are mapped to UserInfoDto with AutoMapper, and a missing user raises BaseException with
 * USER_NOT_FOUND.
 */
using AutoMapper;
using IM_API.Dtos.User;
using IM_API.Exceptions;
using IM_API.Interface.Services;
using IM_API.Models;
using IM_API.Tools;
using Microsoft.EntityFrameworkCore;
using StackExchange.Redis;
using System.Text.Json;

namespace IM_API.Services
{
    public class UserService : IUserService
    {
        private readonly ImContext _context;
        private readonly ILogger<UserService> _logger;  
        private readonly IMapper _mapper;
        private readonly ICacheService _cacheService;

        private readonly IDatabase _redis;
        public UserService(ImContext imContext, ILogger<UserService> logger, IMapper mapper, ICacheService cacheService, IConnectionMultiplexer connectionMultiplexer)
        {
            _context = imContext;
            _logger = logger;
            _mapper = mapper;
            _cacheService = cacheService;
            _redis = connectionMultiplexer.GetDatabase();
        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        /// <exception cref="BaseException"></exception>
        public async Task<UserInfoDto> GetUserInfoAsync(int userId)
        {
            //优先从redis中获取用户信息
            string key = RedisKeys.GetUserinfoKey(userId.ToString());
            // A cached User is mapped straight to the DTO and the database is not queried.
            var userinfoCache = await _cacheService.GetAsync<User>(key);
            if (userinfoCache != null)
                return _mapper.Map<UserInfoDto>(userinfoCache)
;
            // On a miss the user is loaded from the database and, only if found, cached before
            // being mapped.
            var user = await _context.Users.FirstOrDefaultAsync(x=>x.Id == userId);
            if (user == null )
            {
                throw new BaseException(CodeDefine.USER_NOT_FOUND);
            }
            //进行缓存
            await _cacheService.SetUserCacheAsync(user);
            return _mapper.Map<UserInfoDto>(user);
        }


        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        /// <exception cref="BaseException"></exception>
        public async Task<UserInfoDto> GetUserInfoByUsernameAsync(string username)
        {
            //优先从redis里面拿取
            var userinfo = await _cacheService.GetUserCacheAsync(username);
            // The username lookup goes through GetUserCacheAsync rather than a key built here; a
            // hit returns without a database query.
            if (userinfo != null) return _mapper.Map<UserInfoDto>(userinfo);
            User? user = await _context.Users.FirstOrDefaultAsync(x => x.Username == username);
            if(user == null)
            {
                throw new BaseException(CodeDefine.USER_NOT_FOUND);
            }
            //进行缓存
            await _cacheService.SetUserCacheAsync(user);
            return _mapper.Map<UserInfoDto>(user);
        }


        /// <summary>
        /// 重置密码
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        /// <exception cref="BaseException"></exception>
        public async Task<bool> ResetPasswordAsync(int userId,string oldPassword,string password)
        {
            var user = await _context.Users.FirstOrDefaultAsync(x=>x.Id == userId);
            if (user == null) throw new BaseException(CodeDefine.USER_NOT_FOUND);
            // oldPassword must equal the stored Password exactly, or PASSWORD_ERROR is thrown
            // before anything changes.
            if(user.Password != oldPassword) throw new BaseException(CodeDefine.PASSWORD_ERROR);
            //重置密码
            user.Password = password;
            // Unlike the status and profile updates, this path saves to the database without
            // calling SetUserCacheAsync.
            await _context.SaveChangesAsync();
            return true;
        }


        /// <summary>
        /// 修改在线状态
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="onlineStatus"></param>
        /// <returns></returns>
        /// <exception cref="BaseException"></exception>
        public async Task<bool> UpdateOlineStatusAsync(int userId, UserOnlineStatus onlineStatus)
        {
            var user = await _context.Users.FirstOrDefaultAsync(x => x.Id == userId);
            if (user == null) throw new BaseException(CodeDefine.USER_NOT_FOUND);
            //修改在线状态
            user.OnlineStatusEnum= onlineStatus;
            // Saving before the cache write means a failed save throws first, so the cache cannot
            // receive a status that failed to save.
            await _context.SaveChangesAsync();
            //重写缓存
            await _cacheService.SetUserCacheAsync(user);
            return true;
        }

        /// <summary>
        /// 更新用户信息
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        /// <exception cref="BaseException"></exception>
        public async Task<UserInfoDto> UpdateUserAsync(int userId,UpdateUserDto dto)
        {
            var user = await _context.Users.FirstOrDefaultAsync(x => x.Id == userId);
            if (user == null) throw new BaseException(CodeDefine.USER_NOT_FOUND);
            //更新用户信息
            _mapper.Map(dto, user);
            // AutoMapper copies the DTO onto the tracked entity, so SaveChangesAsync writes
            // whatever members the mapping sets. The returned DTO reflects the saved entity.
            await _context.SaveChangesAsync();
            //重写缓存
            await _cacheService.SetUserCacheAsync(user);
            return _mapper.Map<UserInfoDto>(user);
        }

        /// <summary>
        /// 批量获取用户信息
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public async Task<List<UserInfoDto>> GetUserInfoListAsync(List<int> ids)
        {
            // Cache reads for all ids run concurrently, and Task.WhenAll returns results in the
            // same order as ids, which lets the loop pair values[i] with ids[i].
            var values = await Task.WhenAll(ids.Select(s => _cacheService.GetAsync<User>(RedisKeys.GetUserinfoKey(s.ToString()))));
            var results = new List<User>();
            var missingIds = new List<int>();
            for(int i=0;i<ids.Count;i++)
            {
                // Example: ids [1,2,3] with only user 2 cached gives results [user2] and
                // missingIds [1,3].
                if (values[i] != null)
                {
                    results.Add(values[i]!); //命中缓存
                }
                else
                {
                    missingIds.Add(ids[i]);
                }
            }

            //一次查库
            if(missingIds.Any())
            {
                // Missing users come from a single IN query. Ids not found in the database are
                // dropped without error, unlike the single-user lookups, which throw. A duplicated
                // id that misses the cache comes back only once.
                var dbUsers = await _context.Users.Where(x => missingIds.Contains(x.Id)).ToListAsync();
                results.AddRange(dbUsers);

                //批量回刷redis
                var setTasks = dbUsers.Select(s=>_cacheService.SetUserCacheAsync(s)).ToList();
                await Task.WhenAll(setTasks);
            }

            // Output is the cached users in input order followed by the database users in query
            // order, so it need not match the order of ids. Continuing the example, user 2 comes
            // first, then users 1 and 3.
            return _mapper.Map<List<UserInfoDto>>(results);
        }
    }
}
