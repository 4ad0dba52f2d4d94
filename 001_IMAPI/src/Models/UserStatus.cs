namespace IM_API.Models
{
    // 辅助枚举：用户状态
    public enum UserStatus : sbyte
    {
        /// <summary>
        /// sbyte backing; Inactive is 0, so an unset status reads as inactive.
        /// </summary>
        Inactive = 0, // 未激活：刚注册未验证
        Normal = 1,   // 正常
        Banned = 2    // 被封禁
    }
}
