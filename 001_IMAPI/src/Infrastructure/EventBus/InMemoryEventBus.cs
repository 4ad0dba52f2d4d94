/*
 * Publishes events in process. For each event it resolves every registered IEventHandler for that
 * event type from the service provider and awaits them one after another in resolution order.
 */
using IM_API.Application.Interfaces;
using IM_API.Domain.Interfaces;
using IM_API.Models;
using IM_API.Tools;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading.Tasks;

namespace IM_API.Infrastructure.EventBus
{
    public class InMemoryEventBus : IEventBus
    {
        private IServiceProvider _serviceProvider;
        private Microsoft.Extensions.Logging.ILogger<InMemoryEventBus> _logger;
        public InMemoryEventBus(IServiceProvider serviceProvider, Microsoft.Extensions.Logging.ILogger<InMemoryEventBus> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
        }

        public async Task PublishAsync<TEvent>(TEvent @event) where TEvent : IEvent
        {
            var handlers = _serviceProvider.GetServices<IEventHandler<TEvent>>();
            foreach (var handler in handlers)
            {
                // Each handler's exception is logged and swallowed, so later handlers still run
                // and PublishAsync completes normally. With no registered handlers, the loop does
                // nothing.
                try
                {
                    await handler.Handle(@event);
                }
                catch(Exception e)
                {
                    _logger.LogError(e, "EventHandler error:{Message}", e.Message);
                }
            }
          
        }
    }
}
