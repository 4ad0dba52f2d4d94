/*
 * Keeps the conversation list's latest-message data in step with new messages. A group message
 * looks up the sender's nickname and updates the group conversation by group id, recording the
 * message's sequence id as the maximum. Any other chat type updates the one-to-one conversation
 * identified by sender, recipient and stream key. MQConfig limits this consumer's endpoint to one
 * message at a time.
 */
using IM_API.Domain.Events;
using IM_API.Dtos.Conversation;
using IM_API.Dtos.Group;
using IM_API.Interface.Services;
using IM_API.Models;
using MassTransit;
namespace IM_API.Application.EventHandlers.MessageCreatedHandler;

public class ConversationEventHandler : IConsumer<MessageCreatedEvent>
{
    private readonly IConversationService _conversationService;
    private readonly ILogger<ConversationEventHandler> _logger;
    private readonly IUserService _userSerivce;

    private readonly IGroupService _groupService;

    public ConversationEventHandler(IConversationService conversationService, ILogger<ConversationEventHandler> logger, IUserService userService, IGroupService groupService)
    {
        _conversationService = conversationService;
        _logger = logger;
        _userSerivce = userService;
        _groupService = groupService;
    }
    public async Task Consume(ConsumeContext<MessageCreatedEvent> context)
    {
        MessageCreatedEvent @event = context.Message;
        // For group chats MsgRecipientId holds the group id, which is why it is copied to GroupId
        // below.
        if (@event.ChatType == ChatType.GROUP)
        {
            var userinfo = await _userSerivce.GetUserInfoAsync(@event.MsgSenderId);
            var dto = new GroupUpdateConversationDto
            {
                GroupId = @event.MsgRecipientId,
                LastMessage = @event.MessageContent,
                LastSenderName = userinfo.NickName,
                LastUpdateTime = @event.MessageCreated,
                MaxSequenceId = @event.SequenceId
            };
            await _groupService.UpdateGroupConversationAsync(dto);
        }
        else
        {
            // Private messages carry no sender name; the service receives both ids and the stream
            // key instead.
            var dto = new UpdateConversationDto
            {
                LastMessage = @event.MessageContent,
                LastSequenceId = @event.SequenceId,
                ReceiptId = @event.MsgRecipientId,
                SenderId = @event.MsgSenderId,
                StreamKey = @event.StreamKey,
                DateTime = @event.MessageCreated
            };
            await _conversationService.UpdateConversationAfterSentAsync(dto);
        }
    }
}
