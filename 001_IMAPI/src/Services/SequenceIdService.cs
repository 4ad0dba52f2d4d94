/*
 * Hands out increasing sequence numbers for each message stream from a Redis counter. When the
 * counter key is absent, it is seeded under a distributed lock from the highest SequenceId already
 * stored for that stream, so numbering continues after existing messages. Each call then
 * increments the counter atomically and returns the new value.
 */
using IM_API.Interface.Services;
using IM_API.Models;
using IM_API.Tools;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using StackExchange.Redis;

namespace IM_API.Services
{
    public class SequenceIdService : ISequenceIdService
    {

        private IDatabase _database;

        private RedLockNet.IDistributedLockFactory _lockFactory;

        private ImContext _context;

        public SequenceIdService(
            IConnectionMultiplexer connectionMultiplexer,
            RedLockNet.IDistributedLockFactory distributedLockFactory,
            ImContext imContext)
        {
            this._database = connectionMultiplexer.GetDatabase();
            this._lockFactory = distributedLockFactory;
            this._context = imContext;
        }

        /// <summary>
        /// 获取下一个sequence id
        /// </summary>
        /// <param name="streamKey"></param>
        /// <returns></returns>
        public async Task<long> GetNextSquenceIdAsync(string streamKey)
        {
            var key = RedisKeys.GetSequenceIdKey(streamKey);
            var lockKey = RedisKeys.GetSequenceIdLockKey(streamKey);
            //判断key是否存在
            var exists = await _database.KeyExistsAsync(key);
            // Once the key exists, calls skip both the lock and the database and go straight to
            // the atomic increment.
            if (!exists)
            {
                //等待持锁者写入key，未拿到锁就递增会从1开始
                using var _lock =await _lockFactory.CreateLockAsync(lockKey, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(10), TimeSpan.FromMilliseconds(100));
                // Another caller may have seeded the key while this one waited, so the key is
                // checked again before the database is queried. For example, a stored maximum of
                // 41 seeds 41 and the increment returns 42, while a stream with no messages seeds
                // 0 and returns 1. Redis INCR keeps the 7-day TTL, so after it lapses the key is
                // reseeded from the database.
                if (_lock.IsAcquired)
                {
                    //二次检查
                    if (!await _database.KeyExistsAsync(key))
                    {
                        //到数据库里面取sequence id
                        long max = await _context.Messages.Where(x => x.StreamKey == streamKey)
                        .MaxAsync(m => (long?)m.SequenceId)??0;

                        //set key
                        await _database.StringSetAsync(key, max, TimeSpan.FromDays(7));
                    }
                }
            }

            //递增并返回
            return await _database.StringIncrementAsync(key);
        }
    }
}
