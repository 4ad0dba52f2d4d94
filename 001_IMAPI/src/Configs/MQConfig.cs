/*
 * Wires every event consumer into MassTransit over RabbitMQ. AddRabbitMQ registers the consumers
 * and connects to the configured host on the root virtual host with the given credentials. It then
 * installs a bus-wide retry policy and lets ConfigureEndpoints create one receive endpoint per
 * consumer, so consumers of the same event each get their own copy.
 */
using IM_API.Application.EventHandlers.FriendAddHandler;
using IM_API.Application.EventHandlers.GroupInviteActionUpdateHandler;
using IM_API.Application.EventHandlers.GroupInviteHandler;
using IM_API.Application.EventHandlers.GroupJoinHandler;
using IM_API.Application.EventHandlers.GroupRequestHandler;
using IM_API.Application.EventHandlers.GroupRequestUpdateHandler;
using IM_API.Application.EventHandlers.MessageCreatedHandler;
using IM_API.Application.EventHandlers.RequestFriendHandler;
using IM_API.Application.EventHandlers.UploadEventHandler;
using IM_API.Configs.Options;
using MassTransit;

namespace IM_API.Configs;

public static class MQConfig
{
    public static IServiceCollection AddRabbitMQ(
        this IServiceCollection services,
        RabbitMQOptions options)
    {
        services.AddMassTransit(x =>
        {
            //message created
            // 会话的最后一条消息按发送顺序逐条更新
            x.AddConsumer<ConversationEventHandler>().Endpoint(e => e.ConcurrentMessageLimit = 1);
            x.AddConsumer<SignalREventHandler>();
            x.AddConsumer<FriendAddDBHandler>();
            x.AddConsumer<FriendAddSignalRHandler>();
            x.AddConsumer<RequestFriendSignalRHandler>();
            x.AddConsumer<FriendAddConversationHandler>();
            x.AddConsumer<MessageCreatedDbHandler>();
            //group  
            x.AddConsumer<GroupJoinConversationHandler>();
            x.AddConsumer<GroupJoinDbHandler>();
            x.AddConsumer<GroupJoinSignalrHandler>();

            x.AddConsumer<GroupRequestSignalRHandler>();
            // Both handlers share the name NextEventHandler, so they are named by full namespace.
            x.AddConsumer<IM_API.Application.EventHandlers.GroupRequestHandler.NextEventHandler>();
            x.AddConsumer<IM_API.Application.EventHandlers.GroupRequestUpdateHandler.NextEventHandler>();

            x.AddConsumer<GroupInviteSignalRHandler>();

            x.AddConsumer<RequestDbHandler>();
            x.AddConsumer<SignalRHandler>();

            x.AddConsumer<RequestUpdateSignalrHandler>();

            x.AddConsumer<MergeEventHandler>();

            x.UsingRabbitMq((ctx, cfg) =>
            {
                cfg.Host(options.Host, "/", h =>
                {
                    h.Username(options.Username);
                    h.Password(options.Password);
                });

                // Only IOException and MySqlException trigger retries. AutoMapper mapping failures
                // are excluded because mapping the same message again fails the same way.
                cfg.UseMessageRetry(r =>
                {
                    r.Handle<IOException>();
                    r.Handle<MySqlConnector.MySqlException>();
                    r.Ignore<AutoMapper.AutoMapperMappingException>();
                    // Up to five retries, with waits growing exponentially from one second by a
                    // two-second delta and capped at sixty seconds.
                    r.Exponential(5, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(2));
                });
                // Endpoint names come from MassTransit's naming convention applied to each
                // registered consumer, and the retry filter set above applies to them.
                cfg.ConfigureEndpoints(ctx);
            });
        });
        return services;
    }
}
