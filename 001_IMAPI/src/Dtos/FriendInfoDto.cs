/*
 * Immutable view of one friendship row from UserId's side, with init-only properties. RemarkName
 * defaults to an empty string rather than null, and Avatar has no default.
 */
using IM_API.Models;

namespace IM_API.Dtos
{
    public record FriendInfoDto
    {
        public int Id { get; init; }
        public int UserId { get; init; }
        public int FriendId { get; init; }
        public FriendStatus StatusEnum { get; init; }
        public DateTime Created { get; init; }
        public string RemarkName { get; init; } = string.Empty;
        public string Avatar { get; init; }

        //额外属性
        public UserInfoDto? UserInfo { get; init; }  // 可能为 null 说明查询时未包含 User
    }
}
