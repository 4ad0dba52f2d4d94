namespace IM_API.Models
{
    // 辅助枚举：群成员角色
    public enum GroupMemberRole
    {
        Normal = 0,     // 普通成员
        Administrator = 1, // 管理员
        /// <summary>
        /// Master is 2, the highest role; Normal is 0.
        /// </summary>
        Master = 2      // 群主
    }
}
