namespace IM_API.Tools
{
    /// <summary>
    /// 会话消息流的 StreamKey，也是 SignalR 分组名
    /// </summary>
    public static class StreamKeyBuilder
    {
        public static string Group(int groupId) => $"group:{groupId}";

        /// <summary>
        /// 私聊双方得到同一个 key：小的用户id在前
        /// </summary>
        public static string Private(int userAId, int userBId)
            => $"private:{Math.Min(userAId, userBId)}:{Math.Max(userAId, userBId)}";
    }
}
