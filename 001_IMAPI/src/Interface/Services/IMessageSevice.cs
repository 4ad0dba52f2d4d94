using IM_API.Dtos;
using IM_API.Dtos.Message;
using IM_API.Models;
using IM_API.VOs.Message;

namespace IM_API.Interface.Services
{
    /// <summary>
    /// Private and group sends both return MessageBaseVo, so callers handle one result shape.
    /// </summary>
    public interface IMessageSevice
    {
        /// <summary>
        /// 发送私聊消息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        Task<MessageBaseVo> SendPrivateMessageAsync(int senderId, int receiverId, MessageBaseDto dto);
        /// <summary>
        /// 发送群聊消息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        Task<MessageBaseVo> SendGroupMessageAsync(int senderId, int groupId, MessageBaseDto dto);
        /// <summary>
        /// Stores an already built Message entity, unlike the send methods that take a dto.
        /// </summary>
        Task MakeMessageAsync(Message message);
        /// <summary>
        /// 查询消息
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        Task<List<MessageBaseVo>> GetMessagesAsync(int userId, MessageQueryDto dto);
        /// <summary>
        /// 获取未读消息数量
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        Task<int> GetUnreadCountAsync(int userId);
        /// <summary>
        /// 查询未读消息
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        Task<List<MessageBaseDto>> GetUnreadMessagesAsync(int userId);
        /// <summary>
        /// 标记消息为已读
        /// </summary>
        /// <param name="MessageId"></param>
        /// <returns></returns>
        Task<bool> MarkAsReadAsync(int userId, long messageId);
        /// <summary>
        /// 标记私聊/群聊消息为已读
        /// </summary>
        /// <param name="conversationId"></param>
        /// <returns></returns>
        Task<bool> MarkConversationAsReadAsync(int userId, int? userBId, int? groupId);
        /// <summary>
        /// 撤回消息
        /// </summary>
        /// <param name="messageId"></param>
        /// <returns></returns>
        Task<bool> RecallMessageAsync(int userId, int messageId);
        /// <summary>
        /// Returns a dto so file message content can be rewritten before sending.
        /// </summary>
        Task<MessageBaseDto> HandleFileMessageContentAsync(MessageBaseDto dto);

    }
}
