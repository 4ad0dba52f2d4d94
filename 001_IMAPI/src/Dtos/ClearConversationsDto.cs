/*
 * Request to clear one conversation of a user, picked by chat type and target. In MsgChatType,
 * single is 0 and group is 1.
 */
namespace IM_API.Dtos
{
    public class ClearConversationsDto
    {
        public int UserId { get; set; }
        public MsgChatType ChatType { get; set; }
        /// <summary>
        /// 清空的聊天类型，如果类型是单聊则是UserId,如果类型是群聊则为群聊Id
        /// </summary>
        public int TargetId { get; set; }
    }
    public enum MsgChatType
    {
        single = 0, group = 1
    }
}
