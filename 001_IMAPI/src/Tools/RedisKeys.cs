namespace IM_API.Tools
{
    /// <summary>
    /// Redis 键名
    /// </summary>
    public static class RedisKeys
    {
        /// <summary>
        /// 已上传分片号集合
        /// </summary>
        public static string GetUploadPartKey(Guid taskId) => $"upload:parts:{taskId}";

        /// <summary>
        /// 分片合并状态（status、progress、url）
        /// </summary>
        public static string MergeStatus(Guid taskId) => $"upload:merge:{taskId}";

        /// <summary>
        /// 用户信息缓存（按用户id）
        /// </summary>
        public static string GetUserinfoKey(string userId) => $"user:info:{userId}";

        /// <summary>
        /// 用户名到用户id的缓存
        /// </summary>
        public static string GetUserinfoKeyByUsername(string username) => $"user:username:{username}";

        /// <summary>
        /// 消息流的当前序列号
        /// </summary>
        public static string GetSequenceIdKey(string streamKey) => $"sequence:{streamKey}";

        /// <summary>
        /// 初始化序列号时的分布式锁
        /// </summary>
        public static string GetSequenceIdLockKey(string streamKey) => $"lock:sequence:{streamKey}";

        /// <summary>
        /// 用户的 SignalR 连接id集合
        /// </summary>
        public static string GetConnectionIdKey(string userId) => $"signalr:connections:{userId}";
    }
}
