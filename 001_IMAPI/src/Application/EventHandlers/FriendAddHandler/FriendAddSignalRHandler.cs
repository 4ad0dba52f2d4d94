/*
 * Pushes a FriendAddEvent to both users in real time. First, every live SignalR connection of each
 * user, read from a per-user Redis set, joins the private chat's stream-key group. Then both users
 * are sent a notice that the friendship exists. Because the group joining comes first, connections
 * that were already open when the friendship was made are in the group as well.
 */
using IM_API.Domain.Events;
using IM_API.Dtos;
using IM_API.Models;
using MassTransit;
using Microsoft.AspNetCore.SignalR;
using IM_API.Tools;
using StackExchange.Redis;
using ChatType = IM_API.Models.ChatType;
namespace IM_API.Application.EventHandlers.FriendAddHandler
{
    public class FriendAddSignalRHandler : IConsumer<FriendAddEvent>
    {
        private readonly IHubContext<Hubs.ChatHub> _chathub;
        private readonly IDatabase _redis;
        public FriendAddSignalRHandler(IHubContext<Hubs.ChatHub> chathub, IConnectionMultiplexer connectionMultiplexer)
        {
            _chathub = chathub;
            _redis = connectionMultiplexer.GetDatabase();
        }
        public async Task Consume(ConsumeContext<FriendAddEvent> context)
        {
            var @event = context.Message;
            var usersList = new List<string>() { @event.RequestUserId.ToString(), @event.ResponseUserId.ToString() };
            // 双方在线的连接加入私聊的 StreamKey 分组（连接时已存在的会话在 ChatHub 中加入）
            var streamKey = StreamKeyBuilder.Private(@event.RequestUserId, @event.ResponseUserId);
            // Each user's connection ids are read from Redis and added one at a time. A user with
            // no stored connections adds nothing, and only the SignalR group is changed, not the
            // Redis set.
            foreach (var userId in usersList)
                foreach (var connectionId in await _redis.SetMembersAsync(RedisKeys.GetConnectionIdKey(userId)))
                    await _chathub.Groups.AddToGroupAsync(connectionId!, streamKey);
            // The notice is shaped as a private message from the requester to the responder,
            // tagged "Event", and its TimeStamp uses server local time.
            var res = new HubResponse<MessageBaseDto>("Event", new()
            {
                ChatType = ChatType.PRIVATE,
                Content = "您有新的好友关系已添加",
                ReceiverId = @event.ResponseUserId,
                SenderId = @event.RequestUserId,
                TimeStamp = DateTime.Now
            });
            // Addressed by user id rather than by the group, so it reaches all connections of both
            // users.
            await _chathub.Clients
                .Users(usersList)
                .SendAsync("ReceiveMessage", res);


        }
    }
}
