/*
 * The user profile returned to clients, combining identity, display fields, creation time and the
 * enum-typed online and account status. Nickname and avatar may be null.
 */
using IM_API.Models;

namespace IM_API.Dtos.User
{
    public class UserInfoDto
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string? NickName { get; set; } = null;
        public string? Avatar { get; set; } = null;
        public UserOnlineStatus OnlineStatusEnum { get; set; }
        public DateTimeOffset Created { get; set; }

        public UserStatus StatusEnum { get; set; }          //0正常，1警告，2重制密码，3冻结，4逻辑删除

        public UserInfoDto() { }
    }
}
