namespace IM_API.Models
{
    // 辅助枚举：群状态
    public enum GroupStatus
    {
        /// <summary>
        /// Starts at 1; a stored 0 matches no member.
        /// </summary>
        Normal = 1,    // 正常
        Blocked = 2    // 被封禁
    }
}
