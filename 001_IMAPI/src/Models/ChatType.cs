namespace IM_API.Models
{
    // 辅助枚举：聊天类型
    public enum ChatType
    {
        /// <summary>
        /// PRIVATE is 0, so an unset chat type reads as private.
        /// </summary>
        PRIVATE = 0, // 私聊
        GROUP = 1    // 群聊
    }
}
