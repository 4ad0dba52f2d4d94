/*
 * Keeps the two per-user conversation rows of a one-to-one chat in step with each newly created
 * message, and ignores group messages. It first looks up the sender's row (UserId = sender,
 * TargetId = recipient). If that row is missing, it maps the event into two new rows, mirrors one
 * to the recipient and saves both together. If it exists, it loads the recipient's row, updates
 * both rows and saves them in one SaveChangesAsync.
 */
using AutoMapper;
using IM_API.Application.Interfaces;
using IM_API.Domain.Events;
using IM_API.Exceptions;
using IM_API.Interface.Services;
using IM_API.Models;
using IM_API.Tools;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace IM_API.Application.EventHandlers
{
    public class ConversationEventHandler
        : IEventHandler<MessageCreatedEvent>
    {
        private readonly IConversationService _conversationService;
        private readonly ILogger<ConversationEventHandler> _logger;
        private readonly ImContext _context;
        private readonly IMapper _mapper;

        public ConversationEventHandler(IConversationService conversationService, ILogger<ConversationEventHandler> logger,ImContext imContext,IMapper mapper)
        {
            _conversationService = conversationService;
            _logger = logger;
            _context = imContext;
            _mapper = mapper;
        }

        public async Task Handle(MessageCreatedEvent @event)
        {
            // Group messages return before any database access, so no conversation rows are
            // created or changed for them.
            if (@event.ChatType == ChatType.GROUP) { return; }
            // 先检查发送者方向是否存在会话
            var conversation = await _context.Conversations
                .FirstOrDefaultAsync(x => x.UserId == @event.MsgSenderId && x.TargetId == @event.MsgRecipientId);
            if (conversation is null)
            {
                //不存在则新建双方会话
                Conversation senderCon = _mapper.Map<Conversation>(@event);
                // Each row is mapped separately from the same event so they are distinct entities.
                // The recipient copy then has its owner and target swapped.
                Conversation ReceptCon = _mapper.Map<Conversation>(@event);
                ReceptCon.UserId = @event.MsgRecipientId; ReceptCon.TargetId = @event.MsgSenderId;
                // The recipient gets one more unread than the mapping set and no read position,
                // since it has not seen this message.
                ReceptCon.UnreadCount ++ ; ReceptCon.LastReadSequenceId = null;
                _context.Conversations
                    .AddRange(new Conversation[] { senderCon,ReceptCon });

                await _context.SaveChangesAsync();
            }
            else
            {
                //存在则更新双方会话

                var senderCon = conversation;//发送者会话
                var ReceptCon = await _context.Conversations
                    .FirstOrDefaultAsync(x => x.UserId == @event.MsgRecipientId && x.TargetId == @event.MsgSenderId);//接收方会话
                // Only the sender's row decides whether to create rows, so a sender row without
                // its mirror is logged with the serialized event and raised as a system error, and
                // nothing is saved.
                if (ReceptCon is null) {
                    _logger.LogError("ConversationEventHandlerError：接收者会话对象缺失！Event:{Event}",
                    JsonConvert.SerializeObject(@event));
                    throw new BaseException(CodeDefine.SYSTEM_ERROR);
                }
                senderCon.UnreadCount = 0;//清空未读
                // The sender's own message counts as read, so their unread count resets and their
                // read position moves to this message's sequence id.
                senderCon.LastReadSequenceId = @event.SequenceId;//更新最后消息Id
                senderCon.LastMessage = @event.MessageContent;
                // DateTime.Now is local server time and is read separately for each row, so the
                // two timestamps can differ slightly.
                senderCon.LastMessageTime=DateTime.Now;

                
                //接收方
                ReceptCon.UnreadCount ++;
                ReceptCon.LastMessage = @event.MessageContent;
                ReceptCon.LastMessageTime = DateTime.Now;

                _context.Conversations.UpdateRange(new Conversation[] { senderCon,ReceptCon });
                await _context.SaveChangesAsync();
            }
        }
    }
}
