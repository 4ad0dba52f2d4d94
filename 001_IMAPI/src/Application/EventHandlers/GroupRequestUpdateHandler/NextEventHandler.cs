/*
 * Does the same for updates to a group request. A GroupRequestUpdateEvent whose Action is Passed
 * is republished as a GroupJoinEvent for the requesting user, with a new EventId, so membership
 * and conversation creation run through the GroupJoin consumers. Any other state publishes
 * nothing.
 */
using IM_API.Application.EventHandlers.GroupInviteActionUpdateHandler;
using IM_API.Domain.Events;
using IM_API.Models;
using MassTransit;

namespace IM_API.Application.EventHandlers.GroupRequestUpdateHandler;

public class NextEventHandler : IConsumer<GroupRequestUpdateEvent>
{
    private readonly IPublishEndpoint _endpoint;
    public NextEventHandler(IPublishEndpoint endpoint)
    {
        _endpoint = endpoint;
    }
    public async Task Consume(ConsumeContext<GroupRequestUpdateEvent> context)
    {
        GroupRequestUpdateEvent @event = context.Message;
        if (@event.Action == GroupRequestState.Passed)
            await _endpoint.Publish(new GroupJoinEvent
            {
                AggregateId = @event.AggregateId,
                OccurredAt = @event.OccurredAt,
                EventId = Guid.NewGuid(),
                GroupId = @event.GroupId,
                OperatorId = @event.OperatorId,  //管理员
                UserId = @event.UserId
            });
    }
}
