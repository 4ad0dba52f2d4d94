namespace IM_API.Models
{
    // 辅助枚举：群请求状态
    public enum GroupRequestState
    {
        Pending = 0,  // 待处理
        Declined = 1,  // 已拒绝
        Passed = 2,   // 已通过
        /// <summary>
        /// The two Target states sit after Passed so the values 0 to 2 keep their meaning.
        /// </summary>
        TargetPending = 3,    //邀请者待处理
        TargetDeclined = 4    //邀请者已拒绝
    }
}
