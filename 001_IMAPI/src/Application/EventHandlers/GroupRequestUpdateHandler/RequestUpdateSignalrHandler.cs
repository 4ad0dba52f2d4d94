/*
 * Notifies the requesting user over SignalR when their group request changes. It wraps the group,
 * request and user ids in an "Event" HubResponse and sends it as ReceiveMessage.
 */
using System;
using IM_API.Domain.Events;
using IM_API.Dtos;
using IM_API.Hubs;
using IM_API.VOs.Group;
using MassTransit;
using Microsoft.AspNetCore.SignalR;

namespace IM_API.Application.EventHandlers.GroupRequestUpdateHandler;

public class RequestUpdateSignalrHandler : IConsumer<GroupRequestUpdateEvent>
{
    private readonly IHubContext<ChatHub> _hub;
    public RequestUpdateSignalrHandler(IHubContext<ChatHub> hub)
    {
        _hub = hub;
    }
    public async Task Consume(ConsumeContext<GroupRequestUpdateEvent> context)
    {
        HubResponse<GroupRequestUpdateVo> msg = new HubResponse<GroupRequestUpdateVo>("Event",
            new GroupRequestUpdateVo
            {
                GroupId = context.Message.GroupId,
                RequestId = context.Message.RequestId,
                UserId = context.Message.UserId
            });
        // Clients.User matches the SignalR user identifier, so the id goes as a string and reaches
        // all of that user's connections.
        await _hub.Clients.User(context.Message.UserId.ToString())
        .SendAsync("ReceiveMessage", msg);
    }
}
