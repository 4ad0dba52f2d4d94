/*
 * User profile sent to clients. It holds the id, username, optional nickname and avatar, the
 * online and account status enums, and the creation time, with no password field.
 */
using IM_API.Models;

namespace IM_API.Dtos
{
    public class UserInfoDto
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string? NickName { get; set; }
        public string? Avatar { get; set; }
        public UserOnlineStatus OnlineStatusEnum { get; set; }
        public DateTime Created { get; set; }
        public UserStatus StatusEnum { get; set; }
    }
}
