/*
 * Keeps conversation rows for each owner and turns them into list items. Every row carries the
 * StreamKey of the message stream it follows. Reads load the owner's rows and pass them through
 * ToVoListAsync, which adds the other side's name and avatar. For groups, it also replaces the
 * last message, the time and the unread count with values from the group record. Writes create
 * missing rows, move read positions forward and, after a private message is sent, update both
 * participants' rows.
 */
using IM_API.Dtos.Conversation;
using IM_API.Exceptions;
using IM_API.Interface.Services;
using IM_API.Models;
using IM_API.Tools;
using IM_API.VOs.Conversation;
using Microsoft.EntityFrameworkCore;

namespace IM_API.Services
{
    /// <summary>
    /// 会话按所有者保存：私聊双方各一条，群聊每个成员一条
    /// </summary>
    public class ConversationService : IConversationService
    {
        private readonly ImContext _context;
        private readonly IUserService _userService;

        public ConversationService(ImContext context, IUserService userService)
        {
            _context = context;
            _userService = userService;
        }

        /// <summary>
        /// 清除用户所有会话
        /// </summary>
        public async Task<bool> ClearConversationsAsync(int userId)
        {
            // Loads the rows and removes them in one save; it returns true even when the user had
            // no conversations.
            var list = await _context.Conversations.Where(x => x.UserId == userId).ToListAsync();
            _context.Conversations.RemoveRange(list);
            await _context.SaveChangesAsync();
            return true;
        }

        /// <summary>
        /// 删除用户自己的会话
        /// </summary>
        public async Task<bool> DeleteConversationAsync(int userId, int conversationId)
        {
            // Matching on both Id and UserId means an id that is missing or owned by someone else
            // returns false instead of deleting.
            var conversation = await _context.Conversations.FirstOrDefaultAsync(x => x.Id == conversationId && x.UserId == userId);
            if (conversation == null) return false;
            _context.Conversations.Remove(conversation);
            await _context.SaveChangesAsync();
            return true;
        }

        /// <summary>
        /// 获取用户所有会话，最近的在前
        /// </summary>
        public async Task<List<ConversationVo>> GetConversationsAsync(int userId)
        {
            var list = await _context.Conversations.Where(x => x.UserId == userId).ToListAsync();
            return await ToVoListAsync(list);
        }

        /// <summary>
        /// 通过id获取用户自己的会话
        /// </summary>
        public async Task<ConversationVo> GetConversationByIdAsync(int userId, int conversationId)
        {
            // Loaded as a list so the shared ToVoListAsync can be reused; an unknown or foreign id
            // throws PARAMETER_ERROR.
            var list = await _context.Conversations.Where(x => x.UserId == userId && x.Id == conversationId).ToListAsync();
            if (list.Count == 0) throw new BaseException(CodeDefine.PARAMETER_ERROR);
            return (await ToVoListAsync(list))[0];
        }

        /// <summary>
        /// 获取用户所有会话的streamkey
        /// </summary>
        public Task<List<string>> GetUserAllStreamKeyAsync(int userId)
        {
            // Distinct returns each stream key once.
            return _context.Conversations.Where(x => x.UserId == userId).Select(x => x.StreamKey).Distinct().ToListAsync();
        }

        /// <summary>
        /// 清空未读数，读取进度到该消息流最新的消息
        /// </summary>
        public async Task<bool> ClearUnreadCountAsync(int userId, int conversationId)
        {
            var conversation = await _context.Conversations.FirstOrDefaultAsync(x => x.Id == conversationId && x.UserId == userId);
            if (conversation == null) return false;
            conversation.UnreadCount = 0;
            // Projecting to long? makes MaxAsync return null for an empty stream instead of
            // throwing, and ?? then keeps the old position. Example: messages with sequences 3, 8
            // and 12 set the position to 12.
            conversation.LastReadSequenceId = await _context.Messages
                .Where(m => m.StreamKey == conversation.StreamKey)
                .MaxAsync(m => (long?)m.SequenceId) ?? conversation.LastReadSequenceId;
            await _context.SaveChangesAsync();
            return true;
        }

        /// <summary>
        /// 创建会话，已存在则不重复创建；群聊会话从入群时的消息开始计未读
        /// </summary>
        public async Task MakeConversationAsync(int userAId, int userBId, ChatType chatType)
        {
            // Matched on owner, target and chat type, so a second call for the same pair adds
            // nothing.
            if (await _context.Conversations.AnyAsync(x => x.UserId == userAId && x.TargetId == userBId && x.ChatType == chatType))
                return;
            // For groups userBId is the group id; for private chats StreamKeyBuilder.Private
            // orders the ids, so users 9 and 4 both get private:4:9.
            var conversation = new Conversation
            {
                UserId = userAId,
                TargetId = userBId,
                ChatType = chatType,
                StreamKey = chatType == ChatType.GROUP ? StreamKeyBuilder.Group(userBId) : StreamKeyBuilder.Private(userAId, userBId),
                LastMessage = string.Empty,
                LastMessageTime = DateTimeOffset.Now
            };
            // Starting at the group's current MaxSequenceId keeps messages sent before joining out
            // of the unread count; a missing group gives the default value.
            if (chatType == ChatType.GROUP)
                conversation.LastReadSequenceId = await _context.Groups.Where(g => g.Id == userBId).Select(g => g.MaxSequenceId).FirstOrDefaultAsync();
            _context.Conversations.Add(conversation);
            await _context.SaveChangesAsync();
        }

        /// <summary>
        /// 私聊消息发送后：发送者已读到该消息，接收者未读数+1（数据库内原子递增）
        /// </summary>
        public async Task UpdateConversationAfterSentAsync(UpdateConversationDto dto)
        {
            // Both directions are ensured first, so each update below has a row to change.
            await MakeConversationAsync(dto.SenderId, dto.ReceiptId, ChatType.PRIVATE);
            await MakeConversationAsync(dto.ReceiptId, dto.SenderId, ChatType.PRIVATE);
            // ExecuteUpdateAsync sends an UPDATE directly and bypasses the change tracker. The
            // sender's row is marked as read up to LastSequenceId, and its unread count drops to
            // zero.
            await _context.Conversations
                .Where(x => x.UserId == dto.SenderId && x.TargetId == dto.ReceiptId && x.ChatType == ChatType.PRIVATE)
                .ExecuteUpdateAsync(s => s
                    .SetProperty(c => c.LastMessage, dto.LastMessage)
                    .SetProperty(c => c.LastMessageTime, dto.DateTime)
                    .SetProperty(c => c.LastReadSequenceId, dto.LastSequenceId)
                    .SetProperty(c => c.UnreadCount, 0));
            // The increment is computed inside the UPDATE, so concurrent sends each add one
            // without overwriting each other: unread 2 plus two simultaneous messages ends at 4.
            await _context.Conversations
                .Where(x => x.UserId == dto.ReceiptId && x.TargetId == dto.SenderId && x.ChatType == ChatType.PRIVATE)
                .ExecuteUpdateAsync(s => s
                    .SetProperty(c => c.LastMessage, dto.LastMessage)
                    .SetProperty(c => c.LastMessageTime, dto.DateTime)
                    .SetProperty(c => c.UnreadCount, c => c.UnreadCount + 1));
        }

        /// <summary>
        /// 附上对方（用户或群聊）的名称与头像；群聊的最后消息与序列号取自群记录
        /// </summary>
        private async Task<List<ConversationVo>> ToVoListAsync(List<Conversation> list)
        {
            // Private targets are user ids and group targets are group ids, so the two lists are
            // resolved separately; Distinct keeps ToDictionary from throwing on repeated user ids.
            var userIds = list.Where(c => c.ChatType == ChatType.PRIVATE).Select(c => c.TargetId).Distinct().ToList();
            var groupIds = list.Where(c => c.ChatType == ChatType.GROUP).Select(c => c.TargetId).ToList();
            var users = (await _userService.GetUserInfoListAsync(userIds)).ToDictionary(u => u.Id);
            // Group ids need no Distinct, because the query returns each group row once by its
            // primary key.
            var groups = await _context.Groups.Where(g => groupIds.Contains(g.Id)).ToDictionaryAsync(g => g.Id);
            // Sorting happens after group items take the group's LastUpdateTime, so groups are
            // ordered by their latest activity, not by the row's stored time.
            return list.Select(c =>
            {
                var vo = new ConversationVo
                {
                    Id = c.Id,
                    UserId = c.UserId,
                    TargetId = c.TargetId,
                    ChatType = c.ChatType,
                    StreamKey = c.StreamKey,
                    LastMessage = c.LastMessage,
                    LastReadSequenceId = c.LastReadSequenceId,
                    UnreadCount = c.UnreadCount,
                    DateTime = c.LastMessageTime
                };
                if (c.ChatType == ChatType.GROUP && groups.TryGetValue(c.TargetId, out var group))
                {
                    vo.TargetName = group.Name;
                    vo.TargetAvatar = group.Avatar;
                    vo.LastMessage = group.LastMessage;
                    vo.LastSequenceId = group.MaxSequenceId;
                    vo.DateTime = group.LastUpdateTime;
                    // Group unread is derived: MaxSequenceId minus the read position, floored at
                    // zero. A group at 50 read up to 42 gives 8; a null position counts from 0 and
                    // gives 50.
                    vo.UnreadCount = (int)Math.Max(0, group.MaxSequenceId - (c.LastReadSequenceId ?? 0));
                }
                else if (users.TryGetValue(c.TargetId, out var user))
                {
                    vo.TargetName = user.NickName;
                    vo.TargetAvatar = user.Avatar;
                }
                return vo;
            }).OrderByDescending(v => v.DateTime).ToList();
        }
    }
}
