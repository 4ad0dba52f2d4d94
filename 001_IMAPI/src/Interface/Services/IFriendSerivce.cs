/*
 * Friend operations keyed by user id. It covers paged lists of friends and requests, sending and
 * handling requests, and deleting or blocking either by the other user's id or by friend record
 * id.
 */
using IM_API.Dtos.Friend;

namespace IM_API.Interface.Services
{
    public interface IFriendSerivce
    {
        Task<List<FriendInfoDto>> GetFriendListAsync(int userId, int page, int limit, bool desc);

        Task<bool> SendFriendRequestAsync(FriendRequestDto friendRequest);

        Task<List<FriendRequestResDto>> GetFriendRequestListAsync(int userId, int page, int limit, bool desc);
        Task<bool> HandleFriendRequestAsync(int userId, HandleFriendRequestDto requestDto);
        Task<bool> DeleteFriendByUserIdAsync(int userId, int toUserId);
        Task<bool> DeleteFriendAsync(int userId, int friendId);
        Task<bool> BlockFriendByUserIdAsync(int userId, int toUserId);
        Task<bool> BlockeFriendAsync(int userId, int friendId);
        /// <summary>
        /// Writes one direction of a friendship; the add-friend handler calls it once per user with
        /// the ids swapped.
        /// </summary>
        Task MakeFriendshipAsync(int userAId, int userBId, string remarkName);
    }




}
