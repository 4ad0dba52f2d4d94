/*
 * Registered as a MassTransit consumer of GroupRequestEvent, with the ChatHub context for SignalR
 * clients injected through its constructor.
 */
using IM_API.Domain.Events;
using IM_API.Dtos;
using IM_API.Hubs;
using MassTransit;
using Microsoft.AspNetCore.SignalR;

namespace IM_API.Application.EventHandlers.GroupRequestHandler;

public class GroupRequestSignalRHandler : IConsumer<GroupRequestEvent>
{
    private readonly IHubContext<ChatHub> _hub;
    public GroupRequestSignalRHandler(IHubContext<ChatHub> hubContext)
    => _hub = hubContext;
    public async Task Consume(ConsumeContext<GroupRequestEvent> context)
    {
    }
}
