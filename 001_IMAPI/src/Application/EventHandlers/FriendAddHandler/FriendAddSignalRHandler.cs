using IM_API.Domain.Events;
using IM_API.Dtos;
using IM_API.Models;
using MassTransit;
using Microsoft.AspNetCore.SignalR;
using ChatType = IM_API.Models.ChatType;
namespace IM_API.Application.EventHandlers.FriendAddHandler
{
    public class FriendAddSignalRHandler : IConsumer<FriendAddEvent>
    {
        private readonly IHubContext<Hubs.ChatHub> _chathub;
        public FriendAddSignalRHandler(IHubContext<Hubs.ChatHub> chathub)
        {
            _chathub = chathub;
        }
        public async Task Consume(ConsumeContext<FriendAddEvent> context)
        {
            var @event = context.Message;
            // Both users get the same notice by user id, so all their connected devices learn of
            // the new friendship.
            var usersList = new List<string>() { @event.RequestUserId.ToString(), @event.ResponseUserId.ToString() };
            var res = new HubResponse<MessageBaseDto>("Event", new()
            {
                ChatType = ChatType.PRIVATE,
                Content = "您有新的好友关系已添加",
                ReceiverId = @event.ResponseUserId,
                SenderId = @event.RequestUserId,
                TimeStamp = DateTime.Now
            });
            await _chathub.Clients
                .Users(usersList)
                .SendAsync("ReceiveMessage", res);


        }
    }
}
