/*
 * An answer to a group invite, giving the invite id and the chosen GroupRequestState.
 */
using IM_API.Models;

namespace IM_API.Dtos.Group
{
    public class HandleGroupInviteDto
    {
        public int InviteId {  get; set; }
        public GroupRequestState Action { get; set; }
    }
}
