namespace IM_API.Models
{
    /// <summary>
    /// 辅助枚举：用户状态 
    /// </summary>
    public enum AdminState
    {
        Normal = 0,   // 正常
        /// <summary>
        /// Blocked is 2 with no 1, matching the banned values of other status enums.
        /// </summary>
        Blocked = 2    // 被封禁
    }
}
