/*
 * Authentication contract: login yields the User entity, while registration returns a UserInfoDto
 * view.
 */
using IM_API.Dtos.Auth;
using IM_API.Dtos.User;
using IM_API.Models;

namespace IM_API.Interface.Services
{
    public interface IAuthService
    {
        Task<User> LoginAsync(LoginRequestDto dto);

        Task<UserInfoDto> RegisterAsync(RegisterRequestDto dto);

    }
}
