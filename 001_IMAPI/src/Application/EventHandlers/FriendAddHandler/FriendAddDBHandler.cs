/*
 * Stores the friendship from a FriendAddEvent through the friend service as two directed records,
 * one for each user.
 */
using IM_API.Domain.Events;
using IM_API.Interface.Services;
using MassTransit;
namespace IM_API.Application.EventHandlers.FriendAddHandler
{
    public class FriendAddDBHandler : IConsumer<FriendAddEvent>
    {
        private readonly IFriendSerivce _friendService;
        private readonly ILogger<FriendAddDBHandler> _logger;
        public FriendAddDBHandler(IFriendSerivce friendService, ILogger<FriendAddDBHandler> logger)
        {
            _friendService = friendService;
            _logger = logger;
        }
        public async Task Consume(ConsumeContext<FriendAddEvent> context)
        {
            var @event = context.Message;
            // The requester's record of the responder takes the remark name from the original
            // request. The reverse record on the next line uses the event's requestUserRemarkname,
            // so each side keeps its own label for the other.
            await _friendService.MakeFriendshipAsync(@event.RequestUserId, @event.ResponseUserId, @event.RequestInfo.RemarkName);
            await _friendService.MakeFriendshipAsync(@event.ResponseUserId, @event.RequestUserId, @event.requestUserRemarkname);
        }
    }
}
