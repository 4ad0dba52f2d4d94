/*
 * Handles a FriendAddEvent from the MassTransit bus by creating a private conversation for each
 * side of the new friendship.
 */
using IM_API.Domain.Events;
using IM_API.Interface.Services;
using IM_API.Models;
using MassTransit;

namespace IM_API.Application.EventHandlers.FriendAddHandler
{
    public class FriendAddConversationHandler : IConsumer<FriendAddEvent>
    {
        private readonly IConversationService _cService;
        public FriendAddConversationHandler(IConversationService cService)
        {
            _cService = cService;
        }
        public async Task Consume(ConsumeContext<FriendAddEvent> context)
        {
            var @event = context.Message;
            // The service is called twice with the user ids swapped, so each user gets a
            // conversation of their own that points at the other. The second call starts only
            // after the first completes.
            await _cService.MakeConversationAsync(@event.RequestUserId, @event.ResponseUserId, ChatType.PRIVATE);
            await _cService.MakeConversationAsync(@event.ResponseUserId, @event.RequestUserId, ChatType.PRIVATE);
        }
    }
}
