/*
 * Abstract base for domain events; each subclass names its EventType and inherits a generated
 * EventId.
 */
using System;
using IM_API.Domain.Interfaces;

namespace IM_API.Domain.Events;

public abstract record DomainEvent : IEvent
{
	protected DomainEvent()
	{
		EventId = Guid.NewGuid();
		// DateTime.Now converts implicitly to DateTimeOffset with the local offset.
		OccurredAt = DateTime.Now;
		AggregateId = "";
	}

	public Guid EventId { get; init; }
	public DateTimeOffset OccurredAt { get; init; }
	public long OperatorId { get; init; }

	/// <summary>
	///     聚合根id
	/// </summary>
	public string AggregateId { get; init; }
	public abstract string EventType { get; }
}
