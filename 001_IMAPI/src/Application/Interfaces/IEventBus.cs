/*
 * Publishing contract for domain events; the type constraint limits it to types that implement
 * IEvent.
 */
namespace IM_API.Application.Interfaces
{
    using IM_API.Domain.Interfaces;
    public interface IEventBus
    {
        Task PublishAsync<TEvent>(TEvent @event) where TEvent : IEvent;
    }
}
