/*
 * A decision on a join request, naming the request and the GroupRequestState to apply.
 */
using IM_API.Models;

namespace IM_API.Dtos.Group
{
    public class HandleGroupRequestDto
    {
        public int RequestId { get; set; }
        public GroupRequestState Action { get; set; }       //0待处理，1拒绝，2通过
    }
}
