/*
 * Forwards a GroupInviteActionUpdateEvent over SignalR so that both the invited user and the
 * inviter learn the outcome of an invite.
 */
using IM_API.Domain.Events;
using IM_API.Dtos;
using IM_API.VOs.Group;
using MassTransit;
using Microsoft.AspNetCore.SignalR;

namespace IM_API.Application.EventHandlers.GroupInviteActionUpdateHandler
{
    public class SignalRHandler : IConsumer<GroupInviteActionUpdateEvent>
    {
        private IHubContext<Hubs.ChatHub> _hub;
        public SignalRHandler(IHubContext<Hubs.ChatHub> hub)
        {
            _hub = hub;
        }
        public async Task Consume(ConsumeContext<GroupInviteActionUpdateEvent> context)
        {
            var @event = context.Message;
            // The event's UserId becomes InvitedUserId in the view object. InviteUserId, InviteId,
            // the action and the group id are copied as they are.
            var msg = new HubResponse<GroupInviteActionUpdateVo>("Event", new()
            {
                Action = @event.Action,
                GroupId = @event.GroupId,
                InvitedUserId = @event.UserId,
                InviteUserId = @event.InviteUserId,
                InviteId = @event.InviteId
            });
            // Addressed by user id, so every connection of the two users receives the same
            // "ReceiveMessage" frame.
            await _hub.Clients
                .Users([@event.UserId.ToString(), @event.InviteUserId.ToString()])
                .SendAsync("ReceiveMessage", msg);

        }
    }
}
