/*
 * Domain event reporting a change to a group join request: which request, group, requesting user,
 * acting admin and new state.
 */
using IM_API.Models;

namespace IM_API.Domain.Events;

public record GroupRequestUpdateEvent() : DomainEvent
{
    public override string EventType => "IM.GROUPS_REQUEST_UPDATE";
    
    public int UserId { get; set; }
    
    public int GroupId { get; set; }

    public int AdminUserId { get; set; }
    
    public int RequestId { get; set; }
    
    public GroupRequestState Action { get; set; }
}
