/*
 * Consumes GroupJoinEvent and creates the group conversation for the joining user through the
 * conversation service. MassTransit gives its own copy of each event to this consumer and to every
 * other GroupJoinEvent consumer registered in MQConfig.
 */
using System;
using IM_API.Domain.Events;
using IM_API.Interface.Services;
using IM_API.Models;
using MassTransit;

namespace IM_API.Application.EventHandlers.GroupJoinHandler;

//订阅GroupJoin事件
//添加会话
public class GroupJoinConversationHandler : IConsumer<GroupJoinEvent>
{
    private IConversationService _conversationService;
    public GroupJoinConversationHandler(IConversationService conversationService)
    {
        _conversationService = conversationService;
    }
    public async Task Consume(ConsumeContext<GroupJoinEvent> context)
    {
        var @event = context.Message;
        await _conversationService.MakeConversationAsync(@event.UserId, @event.GroupId, ChatType.GROUP);
    }
}
