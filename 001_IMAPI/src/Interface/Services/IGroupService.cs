/*
 * Group operations: inviting, joining, creating, deleting, listing and updating groups, handling
 * invites and join requests, and reading members, info and notifications. Most methods take the
 * acting user's id first.
 */
using IM_API.Dtos.Group;
using IM_API.Models;
using IM_API.VOs.Group;

namespace IM_API.Interface.Services
{
    public interface IGroupService
    {
        /// <summary>
        /// 发送群邀请
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="groupId"></param>
        /// <param name="userIds"></param>
        /// <returns></returns>
        Task InviteUsersAsync(int userId, int groupId, List<int> userIds);
        /// <summary>
        /// 加入群聊
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="groupId"></param>
        /// <returns></returns>
        Task JoinGroupAsync(int userId, int groupId);
        /// <summary>
        /// 创建群聊
        /// </summary>
        /// <param name="groupCreateDto"></param>
        /// <returns></returns>
        Task<GroupInfoDto> CreateGroupAsync(int userId, GroupCreateDto groupCreateDto);
        Task DeleteGroupAsync(int userId, int groupId);
        /// <summary>
        /// Paging follows the same page, limit and desc pattern as the friend service.
        /// </summary>
        Task<List<GroupInfoDto>> GetGroupListAsync(int userId, int page, int limit, bool desc);
        Task UpdateGroupConversationAsync(GroupUpdateConversationDto dto);
        Task HandleGroupInviteAsync(int userid, HandleGroupInviteDto dto);
        Task HandleGroupRequestAsync(int userid, HandleGroupRequestDto dto);
        /// <summary>
        /// The invite handler calls this when an invite is Passed, with the invited user first and
        /// the inviter as adminUserId. That parameter is nullable, so a request can be recorded
        /// without an admin.
        /// </summary>
        Task MakeGroupRequestAsync(int userId, int ? adminUserId, int groupId);
        /// <summary>
        /// The role is nullable, so a caller can add a member without naming one.
        /// </summary>
        Task MakeGroupMemberAsync(int userId, int groupId, GroupMemberRole? role);

        Task<List<GroupMemberVo>> GetGroupMembers(int userId, int groupId);
        Task<GroupInfoVo> UpdateGroupInfoAsync(int userId, int groupId, GroupUpdateDto updateDto);
        /// <summary>
        /// Takes only a group id, unlike the other readers, so there is no acting user.
        /// </summary>
        Task<GroupInfoVo> GetGroupInfoAsync(int groupId);
        Task<List<GroupNotificationVo>> GetGroupNotificationAsync(int userId);
    }
}
