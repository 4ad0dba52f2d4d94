/*
 * Consumes GroupJoinEvent and records the user as a group member. The role is Master when the
 * event marks the group as just created, and Normal otherwise.
 */
using System;
using IM_API.Domain.Events;
using IM_API.Interface.Services;
using IM_API.Models;
using MassTransit;

namespace IM_API.Application.EventHandlers.GroupJoinHandler;

public class GroupJoinDbHandler : IConsumer<GroupJoinEvent>
{
    private readonly IGroupService _groupService;
    public GroupJoinDbHandler(IGroupService groupService)
    {
        _groupService = groupService;
    }
    public async Task Consume(ConsumeContext<GroupJoinEvent> context)
    {
        await _groupService.MakeGroupMemberAsync(context.Message.UserId, context.Message.GroupId, context.Message.IsCreated ? GroupMemberRole.Master : GroupMemberRole.Normal);
    }
}
