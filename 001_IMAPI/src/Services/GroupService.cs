/*
 * Manages chat groups through an Entity Framework context: it creates groups, records invitations
 * and join requests as GroupRequest rows, adds members, edits group details, and builds member and
 * notification views. Write methods save their rows first and then publish a domain event through
 * MassTransit, so other parts of the program act on stored data. Invitations carry an InviteUserId
 * and start in TargetPending. Self-made join requests have no inviter and start in Pending or
 * Passed. User profiles come from IUserService and are merged with group and membership rows
 * through AutoMapper.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using IM_API.Dtos.Group;
using IM_API.Interface.Services;
using IM_API.VOs.Group;
using IM_API.Models;
using MassTransit;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;
using IM_API.Dtos.User;
using IM_API.Domain.Events;
using IM_API.Exceptions;
using IM_API.Tools;
using StackExchange.Redis;

namespace IM_API.Services;

/// <summary>
/// Every method shares the one injected ImContext, so calls on the same instance share its change
/// tracker and any open transaction.
/// </summary>
public class GroupService : IGroupService
{
    /// <summary>
    /// 数据库上下文
    /// </summary>
    private readonly ImContext _context;

    /// <summary>
    /// 映射器
    /// </summary>
    private readonly IMapper _mapper;

    /// <summary>
    /// 日志记录器
    /// </summary>
    private readonly ILogger<GroupService> _logger;

    /// <summary>
    /// 消息发布器
    /// </summary>
    private readonly IPublishEndpoint _endPoint;

    /// <summary>
    /// User服务
    /// </summary>
    private readonly IUserService _userService;

    /// <summary>
    /// 构造函数，初始化群服务
    /// </summary>
    public GroupService(ImContext context, IMapper mapper, ILogger<GroupService> logger, IPublishEndpoint publishEndpoint, IUserService userService)
    {
        _context = context;
        _mapper = mapper;
        _logger = logger;
        _endPoint = publishEndpoint;
        _userService = userService;
    }

    /// <summary>
    /// 检查用户好友关系是否有效
    /// </summary>
    private async Task<List<int>> validFriendshipAsync(int userId, List<int> ids)
    {
        // Keeps only those ids that appear as FriendId in a Friends row owned by userId, and drops
        // the rest without error. For example, ids [3, 7, 9], where only 3 and 9 are friends,
        // yield [3, 9]. The order is whatever the query returns, not the order of ids.
        var validFriends = await _context.Friends
            .Where(f => f.UserId == userId && ids.Contains(f.FriendId))
            .Select(f => f.FriendId)
            .ToListAsync();
        return validFriends;
    }

    /// <summary>
    /// 创建群聊
    /// </summary>
    public async Task<GroupInfoDto> CreateGroupAsync(int userId, GroupCreateDto groupCreateDto)
    {
        // A null UserIDs list is treated as empty, so the invite step is skipped.
        var userIds = groupCreateDto.UserIDs ?? new List<int>();
        // The transaction covers both the group insert and the invite rows, so a failure while
        // inviting also removes the new group.
        using var transaction = await _context.Database.BeginTransactionAsync();
        try
        {
            // Taken once and used as the join event's OccurredAt; this is local time, while the
            // other methods stamp UTC.
            DateTime now = DateTime.Now;
            var group = _mapper.Map<Group>(groupCreateDto);
            group.GroupMaster = userId;
            _context.Groups.Add(group);
            // Saving here assigns group.Id, which InviteUsersAsync and the event below need.
            await _context.SaveChangesAsync();

            if (userIds.Count > 0)
            {
                // InviteUsersAsync uses the same context, so its SaveChanges runs inside this
                // transaction, and its invite event is published before the commit below.
                await InviteUsersAsync(userId, group.Id, userIds);
            }
            await transaction.CommitAsync();
            // Published only after commit. IsCreated marks the creator's own join, and OperatorId
            // and UserId are both the creator; this method itself adds no GroupMembers row.
            await _endPoint.Publish(new GroupJoinEvent
            {
                EventId = Guid.NewGuid(),
                AggregateId = userId.ToString(),
                GroupId = group.Id,
                OccurredAt = now,
                OperatorId = userId,
                UserId = userId,
                IsCreated = true
            });
            var result = _mapper.Map<GroupInfoDto>(group);
            return result;
        }
        catch (Exception)
        {
            // Rolls back the group and any invite rows, then rethrows the original exception
            // unchanged.
            await transaction.RollbackAsync();
            throw;
        }
    }

    public Task DeleteGroupAsync(int userId, int groupId)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// 邀请用户加入群组
    /// </summary>
    public async Task InviteUsersAsync(int userId, int groupId, List<int> userIds)
    {
        // The group must exist, otherwise GROUP_NOT_FOUND is thrown before any friendship check.
        var group = await _context.Groups.FirstOrDefaultAsync(x => x.Id == groupId)
                ?? throw new BaseException(CodeDefine.GROUP_NOT_FOUND);

        // Only the inviter's friends are invited; other ids in userIds are ignored without error.
        var groupInviteIds = await validFriendshipAsync(userId, userIds);
        // Each invite is a GroupRequest with InviteUserId set and state TargetPending, waiting for
        // the invited user; HandleGroupInviteAsync looks for exactly this state.
        var inviteList = groupInviteIds.Select(id => new GroupRequest
        {
            Created = DateTime.UtcNow,
            Description = string.Empty,
            GroupId = group.Id,
            UserId = id,
            InviteUserId = userId,
            StateEnum = GroupRequestState.TargetPending
        }).ToList();
        _context.GroupRequests.AddRange(inviteList);
        await _context.SaveChangesAsync();
        // Ids lists only the users actually invited; if none were friends, the list is empty and
        // the event is still published.
        await _endPoint.Publish(new GroupInviteEvent
        {
            GroupId = groupId,
            AggregateId = userId.ToString(),
            OccurredAt = DateTime.UtcNow,
            EventId = Guid.NewGuid(),
            Ids = groupInviteIds,
            OperatorId = userId,
            UserId = userId,
        });
    }

    /// <summary>
    /// Adds the user with the given role, or Normal when role is null. If a membership row already
    /// exists, it returns without touching that row's role.
    /// </summary>
    public async Task MakeGroupMemberAsync(int userId, int groupId, GroupMemberRole? role)
    {
        // 验证该member是否已经存在
        var isExist = await _context.GroupMembers.AnyAsync(x => x.GroupId == groupId && x.UserId == userId);
        if (isExist)
        {
            return;
        }
        var groupMember = new GroupMember
        {
            UserId = userId,
            Created = DateTime.UtcNow,
            RoleEnum = role ?? GroupMemberRole.Normal,
            GroupId = groupId
        };
        _context.GroupMembers.Add(groupMember);
        await _context.SaveChangesAsync();
    }

    /// <summary>
    /// 加入群聊
    /// </summary>
    public Task JoinGroupAsync(int userId, int groupId)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// 查询用户加入的群聊列表
    /// </summary>
    public async Task<List<GroupInfoDto>> GetGroupListAsync(int userId, int page = 1, int limit = 50, bool desc = false)
    {
        // Groups are reached through the user's membership rows, so only groups the user belongs
        // to appear.
        var query 
            = _context.GroupMembers
                .Where(x => x.UserId == userId)
                .Select(s => s.Group);
        if (desc) query = query.OrderByDescending(x => x.Id);
        // Page is 1-based: page 2 with limit 50 skips 50 rows and takes the next 50. Rows are
        // sorted by Id descending only when desc is true.
        var list = await query.Skip((page - 1) * limit)
            .Take(limit)
            .ProjectTo<GroupInfoDto>(_mapper.ConfigurationProvider)
            .ToListAsync();
        return list;
    }

    public async Task UpdateGroupConversationAsync(GroupUpdateConversationDto dto)
    {
        // A missing group returns quietly here, while the other lookups in this class throw.
        var group = await _context.Groups.FirstOrDefaultAsync(x => x.Id == dto.GroupId);
        if (group == null) return;
        // All four summary fields are overwritten from the dto exactly as given.
        group.LastMessage = dto.LastMessage;
        group.MaxSequenceId = dto.MaxSequenceId;
        group.LastSenderName = dto.LastSenderName;
        group.LastUpdateTime = dto.LastUpdateTime;
        _context.Groups.Update(group);
        await _context.SaveChangesAsync();
    }

    /// <summary>
    /// 处理用户的群邀请
    /// </summary>
    public async Task HandleGroupInviteAsync(int userid, HandleGroupInviteDto dto)
    {

        var user = await _userService.GetUserInfoAsync(userid);
        // 检查邀请记录是否存在
        var inviteInfo = await _context.GroupRequests
            .FirstOrDefaultAsync(x => x.Id == dto.InviteId && x.UserId == userid
            && x.State == (sbyte)GroupRequestState.TargetPending)
            ?? throw new BaseException(CodeDefine.INVALID_ACTION);

        // Only Passed or TargetDeclined are applied; any other action returns without saving or
        // publishing, and the invite stays pending. The lookup above already requires the invite
        // to belong to userid and still be TargetPending, so answering a second time throws
        // INVALID_ACTION.
        if (dto.Action != GroupRequestState.Passed && dto.Action != GroupRequestState.TargetDeclined) return;
        inviteInfo.StateEnum = dto.Action;
        // 修改邀请记录
        _context.GroupRequests.Update(inviteInfo);
        // Saved before publishing so consumers see the new state; the event's InviteUserId comes
        // from the nullable column that InviteUsersAsync fills.
        await _context.SaveChangesAsync();
        // 发布处理邀请事件
        await _endPoint.Publish(new GroupInviteActionUpdateEvent
        {
            Action = dto.Action,
            AggregateId = userid.ToString(),
            OccurredAt = DateTime.UtcNow,
            EventId = Guid.NewGuid(),
            GroupId = inviteInfo.GroupId,
            InviteId = inviteInfo.Id,
            InviteUserId = (int)inviteInfo.InviteUserId,
            OperatorId = userid,
            UserId = userid,
        });
    }

    /// <summary>
    /// 处理入群请求
    /// </summary>
    public async Task HandleGroupRequestAsync(int userid, HandleGroupRequestDto dto)
    {
        // 检查是否存在该记录
        var user = await _userService.GetUserInfoAsync(userid);
        // Found by id alone; permission is then checked against the group this request belongs to.
        var requestInfo = await _context.GroupRequests
            .FirstOrDefaultAsync(x => x.Id == dto.RequestId)
            ?? throw new BaseException(CodeDefine.INVALID_ACTION);
        // 检查操作权限
        var memberInfo = await _context.GroupMembers
            .FirstOrDefaultAsync(x => x.UserId == userid && x.GroupId == requestInfo.GroupId) 
            ?? throw new BaseException(CodeDefine.NO_GROUP_PERMISSION);
        // Only Master or Administrator members may decide; a non-member or Normal member gets
        // NO_GROUP_PERMISSION.
        if (memberInfo.RoleEnum != GroupMemberRole.Master && memberInfo.RoleEnum != GroupMemberRole.Administrator) 
            throw new BaseException(CodeDefine.NO_GROUP_PERMISSION);
        // 修改申请信息
        requestInfo.StateEnum = dto.Action;
        // The event sends the applicant as UserId and the deciding member as AdminUserId.
        _context.GroupRequests.Update(requestInfo);
        await _context.SaveChangesAsync();
        // 发布申请处理事件
        await _endPoint.Publish(new GroupRequestUpdateEvent
        {
            Action = requestInfo.StateEnum,
            AdminUserId = userid,
            AggregateId = userid.ToString(),
            OccurredAt = DateTime.UtcNow,
            EventId = Guid.NewGuid(),
            GroupId = requestInfo.GroupId,
            OperatorId = userid,
            UserId = requestInfo.UserId,
            RequestId = requestInfo.Id,
        });
    }

    /// <summary>
    /// 创建入群申请
    /// </summary>
    public async Task MakeGroupRequestAsync(int userId, int? adminUserId, int groupId)
    {
        // 检查是否有待处理的申请（邀请记录带邀请人，不算申请）
        var requestInfo = await _context.GroupRequests
            .FirstOrDefaultAsync(x => x.UserId == userId && x.GroupId == groupId && x.InviteUserId == null
            && x.State == (sbyte)GroupRequestState.Pending);
        // An open self-made request for the same group blocks a duplicate; invitations do not
        // count because they carry an InviteUserId.
        if (requestInfo != null) return;
        // adminUserId may be null; then no member matches and the request stays Pending.
        var member = await _context.GroupMembers
            .FirstOrDefaultAsync(x => x.UserId == adminUserId && x.GroupId == groupId);
        var request = new GroupRequest
        {
            Created = DateTime.UtcNow,
            Description = string.Empty,
            GroupId = groupId,
            UserId = userId,
            StateEnum = GroupRequestState.Pending
        };
        // When adminUserId names a Master or Administrator of this group, the request is stored
        // already Passed, and the event carries Passed.
        if (member != null && (member.RoleEnum == GroupMemberRole.Administrator || member.RoleEnum == GroupMemberRole.Master))
        {
            request.StateEnum = GroupRequestState.Passed;
        }

        _context.GroupRequests.Add(request);
        await _context.SaveChangesAsync();
        // Action tells consumers whether the request still waits or was passed on creation.
        await _endPoint.Publish(new GroupRequestEvent
        {
            OccurredAt = DateTime.UtcNow,
            Description = request.Description,
            GroupId = request.GroupId,
            Action = request.StateEnum,
            UserId = userId,
            AggregateId = userId.ToString(),
            EventId = Guid.NewGuid(),
            OperatorId = userId
        });
    }

    /// <summary>
    /// 群ID查找群成员信息
    /// </summary>
    public async Task<List<GroupMemberVo>> GetGroupMembers(int userId, int groupId)
    {
        // Loads every membership row of the group; userId does not narrow the result.
        var members = await _context.GroupMembers
            .Where(x => x.GroupId == groupId)
            .ToListAsync();
        if (members == null || members.Count() == 0)
            return new List<GroupMemberVo>();

        // A single batched lookup fetches the profiles of all members.
        var users = await _userService.GetUserInfoListAsync(members.Select(x => x.UserId).ToList());

        var vos = members.Select(m =>
        {
            // Profile fields are mapped first, then membership fields are mapped onto the same
            // object, so the membership value wins where both set a property. First throws if a
            // member's profile is absent from the lookup result.
            var vo = _mapper.Map<GroupMemberVo>(users.First(u => u.Id == m.UserId));
            _mapper.Map(m, vo);
            return vo;
        }).ToList();
        return vos;
    }

    /// <summary>
    /// 群信息更新
    /// </summary>
    public async Task<GroupInfoVo> UpdateGroupInfoAsync(int userId, int groupId, GroupUpdateDto updateDto)
    {
        var groupInfo = await _context.Groups.FirstOrDefaultAsync(x => x.Id == groupId);
        if (groupInfo == null)
            throw new BaseException(CodeDefine.GROUP_NOT_FOUND);

        var memberInfo = await _context.GroupMembers
            .FirstOrDefaultAsync(x => x.UserId == userId && x.GroupId == groupId);
        // Non-members and Normal members are rejected; any other role may edit.
        if (memberInfo == null || memberInfo.RoleEnum == GroupMemberRole.Normal)
            throw new BaseException(CodeDefine.NO_GROUP_PERMISSION);

        // 更新群信息
        groupInfo.Name = updateDto.GroupName ?? groupInfo.Name;
        // A null dto field keeps the stored value, so only the fields that are sent change;
        // Description is written to Announcement.
        groupInfo.Avatar = updateDto.Avatar ?? groupInfo.Avatar;
        groupInfo.Announcement = updateDto.Description ?? groupInfo.Announcement;

        _context.Groups.Update(groupInfo);
        await _context.SaveChangesAsync();

        return _mapper.Map<GroupInfoVo>(groupInfo);
    }

    /// <summary>
    /// 根据ID获取群聊信息
    /// </summary>
    public async Task<GroupInfoVo> GetGroupInfoAsync(int groupId)
    {
        var groupInfo = await _context.Groups.FirstOrDefaultAsync(x => x.Id == groupId);
        if (groupInfo == null)
            throw new BaseException(CodeDefine.GROUP_NOT_FOUND);
        return _mapper.Map<GroupInfoVo>(groupInfo);
    }

    /// <summary>
    /// 获取群通知列表
    /// </summary>
    public async Task<List<GroupNotificationVo>> GetGroupNotificationAsync(int userId)
    {
        // 筛选出该用户是管理员的组
        var groupList  = await _context.GroupMembers
            .Where(x => x.UserId == userId && (x.Role == (sbyte)GroupMemberRole.Master || x.Role == (sbyte)GroupMemberRole.Administrator))
            .Select(s => s.GroupId)
            .ToListAsync();
        // 查找与这些群or该用户本身申请/申请者有关的请求
        var groupRequest = await _context.GroupRequests
            .Where(x => groupList.Contains(x.GroupId) || x.UserId == userId || x.InviteUserId == userId)
            .OrderByDescending(o => o.Id)
            .ToListAsync();
        // An empty result returns early and skips the user and group lookups.
        if (!groupRequest.Any())
            return new List<GroupNotificationVo>();

        // Ids are deduplicated so each profile and group is fetched once; requests without an
        // inviter add no inviter id.
        var userIds = groupRequest.Select(s => s.UserId).Distinct().ToList();
        var inviteUserIds = groupRequest.Where(x => x.InviteUserId.HasValue).Select(s => s.InviteUserId!.Value).Distinct().ToList();
        var groupIds = groupRequest.Select(s => s.GroupId).Distinct().ToList();

        var userList = await _userService.GetUserInfoListAsync(userIds);
        var inviteUserList = await _userService.GetUserInfoListAsync(inviteUserIds);
        var groupInfoList = await _context.Groups
            .Where(x => groupIds.Contains(x.Id))
            .ToListAsync();

        // ToDictionary throws on a repeated key, so this relies on each user appearing once in the
        // lookup result.
        var userDict = userList.ToDictionary(u => u.Id);
        var inviteUserDict = inviteUserList.ToDictionary(u =>u.Id);   
        var groupDict = groupInfoList.ToDictionary(g => g.Id);
        // Keeps the newest-first order from the query. A missing user, inviter or group leaves
        // those fields as the mapper set them.
        return groupRequest.Select(g =>
        {
            var vo = _mapper.Map<GroupNotificationVo>(g);
            
            if (userDict.TryGetValue(g.UserId, out var userInfo))
            {
                vo.UserAvatar = userInfo.Avatar;
                vo.NickName = userInfo.NickName;
            }

            // 邀请人附加信息
            if (g.InviteUserId.HasValue && inviteUserDict.TryGetValue(g.InviteUserId.Value, out var inviteUser))
            {
                vo.InviteUserAvatar = inviteUser.Avatar;
                vo.InviteUserNickname = inviteUser.NickName;
            }

            // 群信息附加
            if (groupDict.TryGetValue(g.GroupId, out var groupInfo))
            {
                vo.GroupAvatar = groupInfo.Avatar;
                vo.GroupName = groupInfo.Name;
            }
            return vo;
        }).ToList();
    }
}
