using IM_API.Dtos.Conversation;
using IM_API.Models;
using IM_API.VOs.Conversation;

namespace IM_API.Interface.Services
{
    /// <summary>
    /// Conversations are per owner: a private chat between two users is two entries, one for each
    /// side.
    /// </summary>
    public interface IConversationService
    {
        /// <summary>
        /// 清除用户所有会话
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        Task<bool> ClearConversationsAsync(int userId);
        /// <summary>
        /// 删除会话
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="conversationId"></param>
        /// <returns></returns>
        Task<bool> DeleteConversationAsync(int userId, int conversationId);
        /// <summary>
        /// 获取用户所有会话
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        Task<List<ConversationVo>> GetConversationsAsync(int userId);
        /// <summary>
        /// 获取用户所有会话的streamkey
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        Task<List<string>> GetUserAllStreamKeyAsync(int userId);
        /// <summary>
        /// 通过id获取会话信息
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="conversationId"></param>
        /// <returns></returns>
        Task<ConversationVo> GetConversationByIdAsync(int userId, int conversationId);
        /// <summary>
        /// Clears the unread count of one conversation for the given user only.
        /// </summary>
        Task<bool> ClearUnreadCountAsync(int userId, int conversationId);
        /// <summary>
        /// 创建会话
        /// </summary>
        /// <param name="userAId"></param>
        /// <param name="userBId"></param>
        /// <param name="chatType"></param>
        /// <returns></returns>
        Task MakeConversationAsync(int userAId, int userBId, ChatType chatType);
        /// <summary>
        /// 消息发送后更新会话信息
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        Task UpdateConversationAfterSentAsync(UpdateConversationDto dto);
    }
}
