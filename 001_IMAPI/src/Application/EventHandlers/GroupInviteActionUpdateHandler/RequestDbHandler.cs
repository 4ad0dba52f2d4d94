/*
 * Turns a GroupInviteActionUpdateEvent into a group request record through the group service, but
 * only when the action is Passed. Every other state is ignored.
 */
using IM_API.Domain.Events;
using IM_API.Interface.Services;
using IM_API.Models;
using MassTransit;

namespace IM_API.Application.EventHandlers.GroupInviteActionUpdateHandler
{
    public class RequestDbHandler : IConsumer<GroupInviteActionUpdateEvent>
    {
        private readonly IGroupService _groupService;
        public RequestDbHandler(IGroupService groupService)
        {
            _groupService = groupService;
        }
        public async Task Consume(ConsumeContext<GroupInviteActionUpdateEvent> context)
        {
            var @event = context.Message;
            if (@event.Action == GroupRequestState.Passed)
            {
                // The invited user is passed as the requester, and the inviting user goes in the
                // admin slot of MakeGroupRequestAsync.
                await _groupService.MakeGroupRequestAsync(@event.UserId, @event.InviteUserId, @event.GroupId);
            }
        }
    }
}
