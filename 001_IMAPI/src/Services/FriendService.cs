/*
 * Manages friendships and friend requests between users, stored as Friend rows and FriendRequest
 * rows in the EF Core context. Each Friend row is one-way: UserId owns it and FriendId points at
 * the other user, so a mutual friendship needs two rows. Sending a request validates both users
 * and existing relations, inserts a pending request, then publishes a RequestFriendEvent.
 * Accepting a request only marks it Passed and publishes a FriendAddEvent. Friend rows are created
 * by MakeFriendshipAsync, one direction per call.
 */
using AutoMapper;
using IM_API.Interface.Services;
using IM_API.Models;
using IM_API.Domain.Events;
using MassTransit;
using Microsoft.EntityFrameworkCore;
using IM_API.Tools;
using IM_API.Exceptions;
using IM_API.Dtos.Friend;

namespace IM_API.Services;

public class FriendService : IFriendSerivce
{
    private readonly ImContext _context;
    private readonly ILogger<FriendService> _logger;
    
    private readonly IMapper _mapper;
    private readonly IPublishEndpoint _endpoint;
    
    public FriendService(ImContext context, ILogger<FriendService> logger,IMapper mapper,IPublishEndpoint endpoint)
    {
        _context = context;
        _logger = logger;
        _mapper = mapper;
        _endpoint = endpoint;
    }

    /// <summary>
    /// Looks the row up by its own key but also requires UserId to match, so a caller can only
    /// block rows they own. Only this row's status changes; the other user's row, if any, is left
    /// untouched.
    /// </summary>
    public async Task<bool> BlockeFriendAsync(int userId, int friendId)
    {
        var friend = await _context.Friends.FirstOrDefaultAsync(x => x.Id == friendId && x.UserId == userId);
        if (friend == null)
            throw new BaseException(CodeDefine.FRIEND_RELATION_NOT_FOUND);

        friend.StatusEnum = FriendStatus.Blocked;
        await _context.SaveChangesAsync();
        return true;
    }

    /// <summary>
    /// Same effect as BlockeFriendAsync, but the row is found by the pair (owner, other user)
    /// instead of by its key.
    /// </summary>
    public async Task<bool> BlockFriendByUserIdAsync(int userId, int toUserId)
    {
        var friend = await _context.Friends.FirstOrDefaultAsync(x => x.UserId == userId && x.FriendId == toUserId);
        if (friend == null)
            throw new BaseException(CodeDefine.FRIEND_RELATION_NOT_FOUND);

        friend.StatusEnum = FriendStatus.Blocked;
        await _context.SaveChangesAsync();
        return true;
    }

    /// <summary>
    /// The row is removed outright rather than given a status, and only in the caller's direction;
    /// the reverse row stays.
    /// </summary>
    public async Task<bool> DeleteFriendAsync(int userId, int friendId)
    {
        var friend = await _context.Friends.FirstOrDefaultAsync(x => x.Id == friendId && x.UserId == userId);
        if (friend == null)
            throw new BaseException(CodeDefine.FRIEND_RELATION_NOT_FOUND);

        _context.Friends.Remove(friend);
        await _context.SaveChangesAsync();
        return true;
    }

    public async Task<bool> DeleteFriendByUserIdAsync(int userId, int toUserId)
    {
        var friend = await _context.Friends.FirstOrDefaultAsync(x => x.UserId == userId && x.FriendId == toUserId);
        
        if (friend == null)
            throw new BaseException(CodeDefine.FRIEND_RELATION_NOT_FOUND);

        _context.Friends.Remove(friend);
        await _context.SaveChangesAsync();
        return true;
    }

    /// <summary>
    /// Returns one page of friends whose status is Added, so blocked rows are excluded. The page is
    /// 1-based: page 3 with limit 20 skips 40 rows and takes the next 20. Ordering by Id keeps
    /// pages stable between calls.
    /// </summary>
    public async Task<List<FriendInfoDto>> GetFriendListAsync(int userId, int page, int limit, bool desc)
    {
        var query = _context.Friends
            .Include(u => u.FriendNavigation)
            .Where(x => x.UserId == userId && x.Status == (sbyte)FriendStatus.Added);

        query = desc ? query.OrderByDescending(x => x.Id) : query.OrderBy(x => x.Id);

        var friendList = await query
            .Skip((page - 1) * limit)
            .Take(limit)
            .ToListAsync();

        return _mapper.Map<List<FriendInfoDto>>(friendList);
    }

    public async Task<List<FriendRequestResDto>> GetFriendRequestListAsync(int userId, int page, int limit,bool desc)
    {
        // Both incoming and outgoing requests are listed. The avatar and nickname always describe
        // the other party: if the caller sent the request, they come from the responder, otherwise
        // from the requester.
        var query = _context.FriendRequests.Include(x=>x.ResponseUserNavigation).Include(x=>x.RequestUserNavigation).Where(x => x.ResponseUser == userId || x.RequestUser == userId).Select(s => new FriendRequestResDto()
        {
            Id = s.Id,
            RequestUser = s.RequestUser,
            ResponseUser = s.ResponseUser,

            Avatar = s.RequestUser == userId ? s.ResponseUserNavigation.Avatar : s.RequestUserNavigation.Avatar,
            Created = s.Created,
            NickName = s.RequestUser == userId ? s.ResponseUserNavigation.NickName : s.RequestUserNavigation.NickName,
            Description = s.Description,
            State = (FriendRequestState)s.State
        });
        // The list is always sorted newest Id first, whatever the desc argument says.
        query = query.OrderByDescending(x => x.Id);
        var friendRequestList = await query.Skip((page - 1) * limit).Take(limit).ToListAsync();
        
        return friendRequestList;
    }

    public async Task<bool> HandleFriendRequestAsync(int userId, HandleFriendRequestDto requestDto)
    {
       
        // Matching on ResponseUser means only the recipient of a request can handle it; anyone
        // else gets FRIEND_REQUEST_NOT_FOUND.
        var friendRequest = await _context.FriendRequests.Include(e=>e.ResponseUserNavigation).FirstOrDefaultAsync(x => x.Id == requestDto.RequestId && x.ResponseUser == userId);
        if (friendRequest == null) throw new BaseException(CodeDefine.FRIEND_REQUEST_NOT_FOUND);
        
        // Only the requester-to-responder direction is checked; any such row, blocked or not,
        // counts as already friends.
        var isFriendshipEstablished = await _context.Friends.FirstOrDefaultAsync(x =>x.UserId == friendRequest.RequestUser &&x.FriendId == friendRequest.ResponseUser);
        if (isFriendshipEstablished!=null) throw new BaseException(CodeDefine.ALREADY_FRIENDS);
        // A request that was already declined or passed cannot be handled again.
        if (friendRequest.StateEnum != FriendRequestState.Pending) throw new BaseException(CodeDefine.INVALID_ACTION);
        
        switch (requestDto.Action)
        {
            // Rejecting only changes the state; nothing is published.
            case HandleFriendRequestAction.Reject:
                friendRequest.StateEnum = FriendRequestState.Declined;
               
                break;
            case HandleFriendRequestAction.Accept:
                 
                // Accepting does not insert Friend rows here. The event carries both user ids and
                // the remark name for whatever creates the friendship.
                friendRequest.StateEnum = FriendRequestState.Passed;
               
                await _endpoint.Publish(new FriendAddEvent()
                {
                    AggregateId = friendRequest.Id.ToString(),
                    OccurredAt = DateTime.Now,
                    Created = DateTime.Now,
                    EventId = Guid.NewGuid(),
                    OperatorId = friendRequest.ResponseUser,
                    RequestInfo = _mapper.Map<FriendRequestDto>(friendRequest),
                    

                    requestUserRemarkname = requestDto.RemarkName,

                    RequestUserId = friendRequest.RequestUser,
                    ResponseUserId = friendRequest.ResponseUser
                });
                break;
            // An unknown action throws before SaveChangesAsync, so the state change is never
            // stored.
            default:
                throw new BaseException(CodeDefine.INVALID_ACTION);
        }

        await _context.SaveChangesAsync();
        return true;
    }

    public async Task<bool> SendFriendRequestAsync(FriendRequestDto dto)
    {
        // Both the target and the sender must exist, and the target is checked first.
        var isExist= await _context.Users.AnyAsync(x => x.Id == dto.ToUserId);
        if (!isExist) throw new BaseException(CodeDefine.USER_NOT_FOUND);
        
        var isExistUser2 = await _context.Users.AnyAsync(x => x.Id == dto.FromUserId);
        if (!isExistUser2) throw new BaseException(CodeDefine.USER_NOT_FOUND);
        
        // Only a pending request in the same direction blocks a new one. A reverse request, or an
        // earlier declined one, does not.
        var alreadyExists = await _context.FriendRequests.AnyAsync(
            x => x.RequestUser == dto.FromUserId 
                && x.ResponseUser == dto.ToUserId 
                && x.State == (sbyte)FriendRequestState.Pending);
        if (alreadyExists)
            throw new BaseException(CodeDefine.FRIEND_REQUEST_EXISTS);

        //不是好友的情况下才能添加
        var friendShip = await _context.Friends.FirstOrDefaultAsync(x=>x.UserId == dto.FromUserId 
                                                                       && x.FriendId == dto.ToUserId);

        // A block in either direction rejects the request: the sender's own row marked Blocked, or
        // the target's row pointing back at the sender marked Blocked.
        var isBlocked = friendShip is{ StatusEnum: FriendStatus.Blocked }
                        || await _context.Friends.AnyAsync(x => x.UserId == dto.ToUserId && x.FriendId == dto.FromUserId
                                                                && x.Status == (sbyte)FriendStatus.Blocked);
        if (isBlocked)
            throw new BaseException(CodeDefine.FRIEND_REQUEST_REJECTED);
        
        // Reached only when the sender's row exists and is not blocked, so this row means they are
        // already friends.
        if (friendShip!= null)
            throw new BaseException(CodeDefine.ALREADY_FRIENDS);

        var friendRequst = _mapper.Map<FriendRequest>(dto);
        
        _context.FriendRequests.Add(friendRequst);
        // The request is saved before publishing, so the event's AggregateId carries the key
        // assigned on insert.
        await _context.SaveChangesAsync();
        
        await _endpoint.Publish( new RequestFriendEvent()
        {
            AggregateId = friendRequst.Id.ToString(),
            OccurredAt = friendRequst.Created.UtcDateTime,
            Description = friendRequst.Description,
            EventId = Guid.NewGuid(),
            FromUserId = friendRequst.RequestUser,
            ToUserId = friendRequst.ResponseUser,
            OperatorId = friendRequst.RequestUser
        });
        
        return true;

    }


    /// <summary>
    /// Adds only the A-to-B row. If it already exists, nothing happens, so repeated calls are
    /// harmless. Making a mutual friendship takes a second call with the users swapped.
    /// </summary>
    public async Task MakeFriendshipAsync(int userAId, int userBId, string? remarkName)
    {
        //单项添加关系
        var userAexist = await _context.Friends.AnyAsync(x => x.UserId == userAId && x.FriendId == userBId);
        if (!userAexist)
        {
            var userbInfo = await _context.Users.FirstOrDefaultAsync(x => x.Id == userBId);
            if (userbInfo == null) throw new BaseException(CodeDefine.USER_NOT_FOUND);

            // The friend's avatar is copied into the row at creation time. When no remark name is
            // given, the friend's nickname is used instead.
            var friendA = new Friend()
            {
                Avatar = userbInfo.Avatar,
                Created = DateTime.Now,
                FriendId = userbInfo.Id,
                RemarkName = remarkName ?? userbInfo.NickName,
                StatusEnum = FriendStatus.Added,
                UserId = userAId
            };
            
            _context.Friends.Add(friendA);
            await _context.SaveChangesAsync();
        }
    }
}
