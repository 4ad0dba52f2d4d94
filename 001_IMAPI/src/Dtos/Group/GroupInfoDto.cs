/*
 * A read model for a group's profile and settings. The invite rule, the mute-all flag and the
 * status are enums from IM_API.Models, whose numeric meanings are noted inline, and only the
 * announcement is nullable.
 */
using IM_API.Models;

namespace IM_API.Dtos.Group
{
    public class GroupInfoDto
    {
        public int Id { get; set; }
        public int GroupMaster {  get; set; }
        public string Name { get; set; } = null!;
        public string Avatar { get; set; } = null!;
        public GroupAuhority Auhority {  get; set; }       //0是所有人邀请，1是群成员邀请
        public GroupAllMembersBanned AllMembersBanned { get; set; }     //0关闭禁言，1开启禁言
        public GroupStatus Status { get; set; }       //0是正常，1是冻结，2是解散
        public string? Announcement { get; set; }
        public DateTimeOffset Created { get; set; }

        public GroupInfoDto() { }
    }
}
