/*
 * A SignalR hub for authenticated chat connections. On connect it reads the user id from the
 * NameIdentifier claim. It joins the connection to a group per conversation stream key and adds
 * the connection id to a per-user Redis set, and disconnect removes that id. The two hub methods
 * delegate to services and answer with a HubResponse naming the method. Unauthenticated callers
 * get AUTH_FAILED and are aborted.
 */
using IM_API.Dtos;
using IM_API.Interface.Services;
using IM_API.Models;
using IM_API.Tools;
using IM_API.VOs.Message;
using Microsoft.AspNetCore.SignalR;
using StackExchange.Redis;
using System.Security.Claims;
using ChatType = IM_API.Models.ChatType;

namespace IM_API.Hubs
{
    /// <summary>
    /// Signalr的有状态连接
    /// </summary>
    public class ChatHub:Hub
    {
        private IMessageSevice _messageService;
        private readonly IConversationService _conversationService;
        private readonly IDatabase _redis;
        public ChatHub(IMessageSevice messageService, IConversationService conversationService, IConnectionMultiplexer connectionMultiplexer)
        {
            _messageService = messageService;
            _conversationService = conversationService;
            _redis = connectionMultiplexer.GetDatabase();
        }

        /// <summary>
        /// 有连接时
        /// </summary>
        public override async Task OnConnectedAsync()
        {
            if (!this.Context.User.Identity.IsAuthenticated)
            {
                Context.Abort();
                return;
            }
         
            // int.Parse below throws if this claim is missing or not numeric, which fails the
            // connection.
            var userIdStr = Context.User.FindFirstValue(ClaimTypes.NameIdentifier);
            //加入该用户的所有会话StreamKeys
            var keys = await _conversationService.GetUserAllStreamKeyAsync(int.Parse(userIdStr));
            foreach (var key in keys)
            {
                // Each connection joins on its own, so a user with several connections sits in
                // each group once per connection.
                await this.Groups.AddToGroupAsync(Context.ConnectionId, key);
            }
            //在redis保存这个连接Id记录
            await _redis.SetAddAsync(RedisKeys.GetConnectionIdKey(userIdStr), Context.ConnectionId);
            await base.OnConnectedAsync();
        }
        /// <summary>
        ///  断开signalr连接时，会自动清理离开分组
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception? exception)
        {
            // Unauthenticated connections were aborted before their id was added to Redis, so
            // there is nothing to remove for them.
            if (this.Context.User.Identity.IsAuthenticated)
            {
                //清除连接时写入的Redis连接记录
                var useridStr = Context.User.FindFirstValue(ClaimTypes.NameIdentifier);
                // Removing only this connection id keeps the user's other live connections
                // recorded in the set.
                await _redis.SetRemoveAsync(RedisKeys.GetConnectionIdKey(useridStr),Context.ConnectionId);
            }
            await base.OnDisconnectedAsync(exception);
        }
  
        /// <summary>
        /// 发送消息
        /// </summary>
        public async Task<HubResponse<MessageBaseVo>> SendMessage(MessageBaseDto dto)
        {
            if (!this.Context.User.Identity.IsAuthenticated)
            {
                // The failure is pushed on the ReceiveMessage channel as a BaseResponse before the
                // abort, and is also returned as the invocation result.
                await this.Clients.Caller.SendAsync("ReceiveMessage", new BaseResponse<object>(CodeDefine.AUTH_FAILED));
                Context.Abort();
                return new HubResponse<MessageBaseVo>(CodeDefine.AUTH_FAILED,"SendMessage");
            }
            var userIdStr = Context.User.FindFirstValue(ClaimTypes.NameIdentifier);
            MessageBaseVo? msgInfo = null;    //发布广播的消息类型
            //根据消息chattype进行选择会话，发送消息
            if (dto.ChatType == ChatType.PRIVATE)
            {
                // The sender id is taken from the authenticated claim, and dto.SenderId is not
                // read here.
                msgInfo = await _messageService.SendPrivateMessageAsync(int.Parse(userIdStr), dto.ReceiverId, dto);
            }
            else
            {
                // Any ChatType other than PRIVATE takes the group path, with ReceiverId passed as
                // the target.
                msgInfo = await _messageService.SendGroupMessageAsync(int.Parse(userIdStr), dto.ReceiverId, dto);
            }
            return new HubResponse<MessageBaseVo>("SendMessage",msgInfo);
        }

        /// <summary>
        /// Uses the same authentication guard as SendMessage and returns a success HubResponse with
        /// no data once the service call completes.
        /// </summary>
        public async Task<HubResponse<object>> ClearUnreadCount(int conversationId)
        {
            if (!this.Context.User.Identity.IsAuthenticated)
            {
                await this.Clients.Caller.SendAsync("ReceiveMessage", new BaseResponse<object>(CodeDefine.AUTH_FAILED));
                Context.Abort();
                return new HubResponse<object>(CodeDefine.AUTH_FAILED, "ClearUnreadCount");
            }
            var userIdStr = Context.User.FindFirstValue(ClaimTypes.NameIdentifier);
            //清空会话未读数与读取进度
            await _conversationService.ClearUnreadCountAsync(int.Parse(userIdStr), conversationId);
            return new HubResponse<object>("ClearUnreadCount");
        }


    }
}
