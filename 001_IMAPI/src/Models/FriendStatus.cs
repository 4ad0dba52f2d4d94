namespace IM_API.Models
{
    // 辅助枚举：好友状态
    public enum FriendStatus : sbyte// sbyte === tinyint
    {
        /// <summary>
        /// sbyte backing maps to a tinyint column; values must stay within -128 to 127.
        /// </summary>
        Pending = 0, // 待处理
        Added = 1,    // 已添加
        Declined = 2,  // 已拒绝
        Blocked = 3   // 已拉黑
    }
}
