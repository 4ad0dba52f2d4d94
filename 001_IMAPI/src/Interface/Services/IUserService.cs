/*
 * User profile contract: look up by id, username or a list of ids, update a profile, reset a
 * password given the old one, and set online status. Single lookups and profile updates return
 * nullable DTOs.
 */
using IM_API.Dtos.User;
using IM_API.Models;

namespace IM_API.Interface.Services
{
    public interface IUserService
    {
        Task<UserInfoDto?> GetUserInfoAsync(int userId);
        Task<UserInfoDto?> GetUserInfoByUsernameAsync(string username);

        Task<UserInfoDto?> UpdateUserAsync(int userId, UpdateUserDto dto);

        Task<bool> ResetPasswordAsync(int userId, string oldPassword, string password);
        Task<bool> UpdateOlineStatusAsync(int userId, UserOnlineStatus onlineStatus);
        Task<List<UserInfoDto>> GetUserInfoListAsync(List<int> ids);
    }
}
