/*
 * Handles a GroupJoinEvent in two steps. It adds every live connection of the joining user, read
 * from a Redis set, to the group's stream-key SignalR group. It then announces the join to that
 * whole group.
 */
using IM_API.Domain.Events;
using IM_API.Tools;
using IM_API.VOs.Group;
using MassTransit;
using Microsoft.AspNetCore.SignalR;
using StackExchange.Redis;

namespace IM_API.Application.EventHandlers.GroupJoinHandler
{
    public class GroupJoinSignalrHandler : IConsumer<GroupJoinEvent>
    {
        private readonly IHubContext<Hubs.ChatHub> _hub;
        private readonly IDatabase _redis;
        public GroupJoinSignalrHandler(IHubContext<Hubs.ChatHub> hub,
            IConnectionMultiplexer connectionMultiplexer)
        {
            _hub = hub;
            _redis = connectionMultiplexer.GetDatabase();
        }
        public async Task Consume(ConsumeContext<GroupJoinEvent> context)
        {
            var @event = context.Message;
            var stramKey = StreamKeyBuilder.Group(@event.GroupId);
            //1.将在线用户全部加入group中
            var list = await _redis.SetMembersAsync(RedisKeys.GetConnectionIdKey(@event.UserId.ToString()));
            // A missing or empty connection set means nothing is added, but the announcement below
            // is still sent to the rest of the group.
            if (!(list is null || list.Length == 0))
            {
                // All the additions start together and are awaited with WhenAll, so the broadcast
                // runs only after every connection has joined.
                var tasks = list.Select(connectionId => _hub.Groups.AddToGroupAsync(connectionId!, stramKey)).ToList();
                await Task.WhenAll(tasks);
            }
            //2.通知加入者收到消息
            var msg = new GroupJoinVo()
            {
                GroupId = @event.GroupId,
                UserId = @event.UserId,
            };

            // Broadcast to the group rather than to the joiner alone, so existing members receive
            // the same GroupJoinVo. The joiner's connections receive it too, because they were
            // just added.
            await _hub.Clients.Group(stramKey).SendAsync("ReceiveMessage", new Dtos.HubResponse<GroupJoinVo>("Event", msg));

        }
    }
}
