/*
 * Response shapes for group features: group info, members, notifications, and small payloads
 * announcing invites, joins and handled requests or invites.
 */
using IM_API.Dtos.Group;
using IM_API.Models;

namespace IM_API.VOs.Group
{
    /// <summary>
    /// 群信息（同 GroupInfoDto）
    /// </summary>
    public class GroupInfoVo : GroupInfoDto
    {
    }

    /// <summary>
    /// 群成员：用户信息加成员角色
    /// </summary>
    public class GroupMemberVo
    {
        /// <summary>
        /// UserId comes from UserInfoDto.Id through AutoMapper; the other user fields match by
        /// name.
        /// </summary>
        public int UserId { get; set; }
        public int GroupId { get; set; }
        public string Username { get; set; } = null!;
        public string? NickName { get; set; }
        public string? Avatar { get; set; }
        /// <summary>
        /// Role comes from the GroupMember map, which casts the stored integer to GroupMemberRole.
        /// </summary>
        public GroupMemberRole Role { get; set; }
        public DateTimeOffset Created { get; set; }
    }

    /// <summary>
    /// 群通知：入群申请或邀请，附带用户、邀请人与群的展示信息
    /// </summary>
    public class GroupNotificationVo
    {
        public int Id { get; set; }
        public int GroupId { get; set; }
        public int UserId { get; set; }
        /// <summary>
        /// Nullable, so a notification that has no inviting user leaves it null.
        /// </summary>
        public int? InviteUserId { get; set; }
        /// <summary>
        /// Cast by the mapper from the integer state stored on GroupRequest.
        /// </summary>
        public GroupRequestState State { get; set; }
        public string? Description { get; set; }
        public DateTimeOffset Created { get; set; }
        public string? UserAvatar { get; set; }
        public string? NickName { get; set; }
        public string? InviteUserAvatar { get; set; }
        public string? InviteUserNickname { get; set; }
        public string? GroupAvatar { get; set; }
        public string? GroupName { get; set; }
    }

    /// <summary>
    /// 群邀请通知
    /// </summary>
    public class GroupInviteVo
    {
        public int GroupId { get; set; }
        public int UserId { get; set; }
    }

    /// <summary>
    /// 入群通知
    /// </summary>
    public class GroupJoinVo
    {
        public int GroupId { get; set; }
        public int UserId { get; set; }
    }

    /// <summary>
    /// 入群申请处理结果通知
    /// </summary>
    public class GroupRequestUpdateVo
    {
        public int GroupId { get; set; }
        /// <summary>
        /// RequestId identifies the handled join request; GroupId and UserId name the group and the
        /// applicant it concerns.
        /// </summary>
        public int RequestId { get; set; }
        public int UserId { get; set; }
    }

    /// <summary>
    /// 群邀请处理结果通知
    /// </summary>
    public class GroupInviteActionUpdateVo
    {
        /// <summary>
        /// Reuses GroupRequestState to report how the invited user handled the invite.
        /// </summary>
        public GroupRequestState Action { get; set; }
        public int GroupId { get; set; }
        public int InvitedUserId { get; set; }
        public int InviteUserId { get; set; }
        /// <summary>
        /// InviteId identifies the invite record, alongside the ids of the inviting and invited
        /// users.
        /// </summary>
        public int InviteId { get; set; }
    }
}
