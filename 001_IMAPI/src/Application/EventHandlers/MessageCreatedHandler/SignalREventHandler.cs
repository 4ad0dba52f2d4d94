/*
 * Pushes each new message to the SignalR group named by its stream key. The event is mapped to a
 * Message and then to MessageBaseVo, which reuses the entity-to-view mapping. The view is then
 * filled in with the sender's nickname and avatar. For non-text messages, UrlTools rewrites the
 * content against the event's BaseUrl.
 */
using AutoMapper;
using IM_API.Domain.Events;
using IM_API.Dtos;
using IM_API.Dtos.Conversation;
using IM_API.Dtos.Message;
using IM_API.Dtos.User;
using IM_API.Hubs;
using IM_API.Interface.Services;
using IM_API.Models;
using IM_API.Tools;
using IM_API.VOs.Message;
using MassTransit;
using Microsoft.AspNetCore.SignalR;

namespace IM_API.Application.EventHandlers.MessageCreatedHandler;

public class SignalREventHandler : IConsumer<MessageCreatedEvent>
{
    private readonly IHubContext<ChatHub> _hub;
    private readonly IMapper _mapper;
    private readonly IUserService _userService;
    public SignalREventHandler(IHubContext<ChatHub> hub, IMapper mapper, IUserService userService)
    {
        _hub = hub;
        _mapper = mapper;
        _userService = userService;
    }
    public async Task Consume(ConsumeContext<MessageCreatedEvent> context)
    {
        Console.ForegroundColor = ConsoleColor.Red;
        MessageCreatedEvent @event = context.Message;
        try
        {
            Message message = _mapper.Map<Message>(@event);
            MessageBaseVo vo = _mapper.Map<MessageBaseVo>(message);

            var senderinfo = await _userService.GetUserInfoAsync(@event.MsgSenderId);
            vo.SenderName = senderinfo.NickName;
            // A missing avatar is sent as an empty string rather than null.
            vo.SenderAvatar = senderinfo.Avatar ?? "";

            if (vo.Type != MessageMsgType.Text)
            {
                vo.Content = UrlTools.ProcessMessageUrl(vo.Content, @event.BaseUrl);
            }
            await _hub.Clients.Group(@event.StreamKey).SendAsync("ReceiveMessage", new HubResponse<MessageBaseVo>("Event", vo));
        }
        catch (Exception ex)
        {
            Console.WriteLine("[SignalR] 发送失败: " + ex.Message);
            Console.ResetColor();
            // Rethrowing hands the failure back to MassTransit so the bus retry policy and fault
            // handling still apply.
            throw;
        }
    }
}
