/*
 * Notifies the users listed in a GroupInviteEvent over SignalR that they have been invited to a
 * group, sending the group id and the event's UserId.
 */
using IM_API.Domain.Events;
using IM_API.Dtos;
using IM_API.VOs.Group;
using MassTransit;
using Microsoft.AspNetCore.SignalR;
namespace IM_API.Application.EventHandlers.GroupInviteHandler
{
    public class GroupInviteSignalRHandler : IConsumer<GroupInviteEvent>
    {
        private readonly IHubContext<Hubs.ChatHub> _hub;
        public GroupInviteSignalRHandler(IHubContext<Hubs.ChatHub> hub)
        {
            _hub = hub;
        }
        public async Task Consume(ConsumeContext<GroupInviteEvent> context)
        {
            var @event = context.Message;
            // The ids are converted to strings because SignalR user addressing takes string user
            // ids.
            var list = @event
                .Ids
                .Select(id => id.ToString())
                .ToArray();
            // The same payload goes to every listed user; it carries no data specific to any one
            // recipient.
            var msg = new HubResponse<GroupInviteVo>("Event", new GroupInviteVo()
            {
                GroupId = @event.GroupId,
                UserId = @event.UserId,
            });
            await _hub.Clients
                .Users(list)
                .SendAsync("ReceiveMessage", msg);

        }
    }
}
