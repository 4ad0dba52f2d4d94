/*
 * Turns an approved group join request into a join. When a GroupRequestEvent arrives with Action
 * Passed, it publishes a GroupJoinEvent, and the GroupJoin consumers then add the membership and
 * the conversation. Events in any other state are consumed with no effect.
 */
using IM_API.Domain.Events;
using IM_API.Models;
using MassTransit;

namespace IM_API.Application.EventHandlers.GroupRequestHandler;
public class NextEventHandler : IConsumer<GroupRequestEvent>
{
    private readonly IPublishEndpoint _endpoint;
    public NextEventHandler(IPublishEndpoint endpoint)
    {
        _endpoint = endpoint;
    }
    public async Task Consume(ConsumeContext<GroupRequestEvent> context)
    {
        GroupRequestEvent @event = context.Message;
        if (@event.Action == GroupRequestState.Passed)
            await _endpoint.Publish(new GroupJoinEvent
            {
                AggregateId = @event.AggregateId,
                OccurredAt = @event.OccurredAt,
                EventId = Guid.NewGuid(),
                GroupId = @event.GroupId,
                OperatorId = @event.OperatorId,
                UserId = @event.UserId
            });
    }
}
