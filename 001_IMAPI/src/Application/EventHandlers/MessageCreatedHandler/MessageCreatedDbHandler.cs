/*
 * Persists each created message: AutoMapper maps the event into a Message entity, and the message
 * service saves it. Under MQConfig's retry policy, MySQL errors are retried but mapping errors are
 * not.
 */
using System;
using AutoMapper;
using IM_API.Domain.Events;
using IM_API.Interface.Services;
using IM_API.Models;
using MassTransit;

namespace IM_API.Application.EventHandlers.MessageCreatedHandler;

public class MessageCreatedDbHandler : IConsumer<MessageCreatedEvent>
{
    private readonly IMessageSevice _messageService;
    public readonly IMapper _mapper;
    public MessageCreatedDbHandler(IMessageSevice messageSevice, IMapper mapper)
    {
        _messageService = messageSevice;
        _mapper = mapper;
    }
    public async Task Consume(ConsumeContext<MessageCreatedEvent> context)
    {
        MessageCreatedEvent @event = context.Message;
        Message msg = _mapper.Map<Message>(@event);
        //ADD  TO DB
        await _messageService.MakeMessageAsync(msg);
    }
}
