/*
 * Serves user profile endpoints, all of which require an authenticated caller. Endpoints that act
 * on the caller read the user id from the NameIdentifier claim and parse it as an int, while Find,
 * FindByUsername and GetUserList look up users by id, by name or by a list of ids. Every action
 * calls IUserService and wraps either its result or an empty payload in BaseResponse.
 */
using IM_API.Dtos;
using IM_API.Dtos.User;
using IM_API.Interface.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Security.Claims;
using System.Threading.Tasks;
using OnlineStatusSetDto = IM_API.Dtos.User.OnlineStatusSetDto;
using PasswordResetDto = IM_API.Dtos.User.PasswordResetDto;
using UpdateUserDto = IM_API.Dtos.User.UpdateUserDto;
using UserInfoDto = IM_API.Dtos.User.UserInfoDto;

namespace IM_API.Controllers
{
    /// <summary>
    /// The route includes the action name, so for example the first action is reached at GET
    /// api/User/Me.
    /// </summary>
    [Authorize]
    [Route("api/[controller]/[action]")]
    [ApiController]
    public class UserController : ControllerBase
    {
        private readonly IUserService _userService;
        private readonly ILogger<UserController> _logger;
        public UserController(IUserService userService,ILogger<UserController> logger)
        {
            _userService = userService;
            _logger = logger;
        }

        [HttpGet]
        public async Task<IActionResult> Me()
        {
            var userIdStr = User.FindFirstValue(ClaimTypes.NameIdentifier);
            // int.Parse throws if the claim is missing or not numeric, so the token must carry a
            // numeric NameIdentifier.
            var userId = int.Parse(userIdStr);
            var userinfo = await _userService.GetUserInfoAsync(userId);
            var res = new BaseResponse<UserInfoDto>(userinfo);
            return Ok(res);
        }

        [HttpPost]
        public async Task<IActionResult> Profile(UpdateUserDto dto)
        {
            var userIdStr = User.FindFirstValue(ClaimTypes.NameIdentifier);
            var userId = int.Parse(userIdStr);
            // The updated user info comes back in the response, not just a success flag.
            var userinfo = await _userService.UpdateUserAsync(userId,dto);
            var res = new BaseResponse<UserInfoDto>(userinfo);
            return Ok(res);
        }
        [HttpGet]
        public async Task<IActionResult> Find(int userId)
        {
            // The id comes from the query, so any authenticated caller can look up any user.
            var userinfo = await _userService.GetUserInfoAsync(userId);
            var res = new BaseResponse<UserInfoDto>(userinfo);
            return Ok(res);
        }

        [HttpGet]
        public async Task<IActionResult> FindByUsername(string username)
        {
            var userinfo = await _userService.GetUserInfoByUsernameAsync(username);
            var res = new BaseResponse<UserInfoDto>(userinfo);
            return Ok(res);
        }


        [HttpPost]
        public async Task<IActionResult> ResetPassword(PasswordResetDto dto)
        {
            var userIdStr = User.FindFirstValue(ClaimTypes.NameIdentifier);
            var userId = int.Parse(userIdStr);
            // Both the old and the new password go to the service together with the caller's id
            // taken from the token.
            await _userService.ResetPasswordAsync(userId, dto.OldPassword, dto.Password);
            return Ok(new BaseResponse<object>());
        }

        [HttpPost]
        public async Task<IActionResult> SetOnlineStatus(OnlineStatusSetDto dto)
        {
            var userIdStr = User.FindFirstValue(ClaimTypes.NameIdentifier);
            var userId = int.Parse(userIdStr);
            // The id comes from the token and not the body, so callers can only change their own
            // status.
            await _userService.UpdateOlineStatusAsync(userId, dto.OnlineStatus);
            return Ok(new BaseResponse<object>());
        }

        [HttpPost]
        [ProducesResponseType(typeof(BaseResponse<List<UserInfoDto>>), 200)]
        public async Task<IActionResult> GetUserList([FromBody, Required] List<int> ids)
        {
            var users = await _userService.GetUserInfoListAsync(ids);
            var res = new BaseResponse<List<UserInfoDto>>(users);
            return Ok(res);
        }



    }
}
