namespace IM_API.Models
{
    // 辅助枚举：好友添加状态
    public enum FriendRequestState
    {
        Pending = 0, // 待处理
        /// <summary>
        /// Passed is 2 and Declined is 1, out of declaration order; stored numbers follow the
        /// values, not the order.
        /// </summary>
        Passed = 2,  // 已通过
        Declined = 1,  // 已拒绝
        Blocked = 3  // 拉黑
    }
}
