/*
 * Handler contract for one IEvent type. It is contravariant, so a handler for a base event type
 * can serve derived events.
 */
using IM_API.Domain.Interfaces;
namespace IM_API.Application.Interfaces
{
    public interface IEventHandler<in TEvent> where TEvent : IEvent
    {
        Task Handle(TEvent @event);
    }
}
