/*
 * An invitation request. Ids has no initialiser, so it is null unless the client sends it.
 */
namespace IM_API.Dtos.Group
{
    public class GroupInviteUserDto
    {
        public int GroupId { get; set; }    //目标群id
        public List<int> Ids { get; set; }       //被邀请人uerids

        public GroupInviteUserDto() { }
    }
}
