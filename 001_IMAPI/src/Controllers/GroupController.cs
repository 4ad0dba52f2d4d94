/*
 * Serves group operations for the signed-in user under api/Group. Actions page joined groups,
 * create a group, answer invites and join requests, invite users, list members, edit group info,
 * read group info and read notifications. Most actions parse the caller's id from the
 * NameIdentifier claim and pass it first to the group service. The controller only binds input and
 * wraps results in BaseResponse. GetGroupInfo is the one action that does not read the claim.
 */
using System.Security.Claims;
using AutoMapper;
using IM_API.Dtos;
using IM_API.Dtos.Group;
using IM_API.Interface.Services;
using IM_API.Models;
using IM_API.Tools;
using IM_API.VOs;
using IM_API.VOs.Group;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace IM_API.Controllers
{
    [Authorize]
    [Route("api/[controller]/[action]")]
    [ApiController]
    public class GroupController : ControllerBase
    {
        private readonly IGroupService _groupService;
        private readonly ILogger<GroupController> _logger;

        public GroupController(IGroupService groupService, ILogger<GroupController> logger)
        {
            _groupService = groupService;
            _logger = logger;
        }

        [HttpGet]
        [ProducesResponseType(typeof(BaseResponse<List<GroupInfoDto>>), 200)]
        public async Task<IActionResult> GetGroups(int page = 1, int limit = 100, bool desc = false)
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);
            var list = await _groupService.GetGroupListAsync(int.Parse(userIdStr), page, limit, desc);
            var res = new BaseResponse<List<GroupInfoDto>>(list);
            return Ok(res);
        }

        [HttpPost]
        [ProducesResponseType(typeof(BaseResponse<GroupInfoDto>), 200)]
        public async Task<IActionResult> CreateGroup([FromBody] GroupCreateDto groupCreateDto)
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);
            // The caller's id is passed along with the body DTO, and the group info the service
            // returns is sent back to the client.
            var groupInfo = await _groupService.CreateGroupAsync(int.Parse(userIdStr), groupCreateDto);
            var res = new BaseResponse<GroupInfoDto>(groupInfo);
            return Ok(res);
        }

        [HttpPost]
        [ProducesResponseType(typeof(BaseResponse<object>), 200)]
        public async Task<IActionResult> HandleGroupInvite([FromBody] HandleGroupInviteDto dto)
        {
            // The decision travels in the body DTO and nothing is returned; the caller's id tells
            // the service who is answering. HandleGroupRequest follows the same pattern.
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);
            await _groupService.HandleGroupInviteAsync(int.Parse(userIdStr), dto);
            var res = new BaseResponse<object>();
            return Ok(res);
        }

        [HttpPost]
        [ProducesResponseType(typeof(BaseResponse<object>), 200)]
        public async Task<IActionResult> HandleGroupRequest([FromBody] HandleGroupRequestDto dto)
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);
            await _groupService.HandleGroupRequestAsync(int.Parse(userIdStr), dto);
            var res = new BaseResponse<object>();
            return Ok(res);
        }

        [HttpPost]
        [ProducesResponseType(typeof(BaseResponse<object>), 200)]
        public async Task<IActionResult> InviteUser([FromBody] GroupInviteUserDto dto)
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);
            // Only GroupId and Ids are taken from the body, so one call invites a list of user ids
            // into a single group.
            await _groupService.InviteUsersAsync(int.Parse(userIdStr), dto.GroupId, dto.Ids);
            var res = new BaseResponse<object>();
            return Ok(res);
        }
        [HttpGet]
        [ProducesResponseType(typeof(BaseResponse<List<GroupMemberVo>>), 200)]
        public async Task<IActionResult> GetGroupMembers([FromQuery] int groupId)
        {
            var useridStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);
            // Members are fetched with the caller's id as well as groupId and returned as a list
            // of GroupMemberVo.
            var members = await _groupService.GetGroupMembers(int.Parse(useridStr), groupId);
            return Ok(new BaseResponse<List<GroupMemberVo>>(members));
        }
        [HttpPost]
        [ProducesResponseType(typeof(BaseResponse<GroupInfoVo>), 200)]
        public async Task<IActionResult> UpdateGroup([FromQuery] int groupId, [FromBody] GroupUpdateDto dto)
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);
            // groupId comes from the query and the changes from the body; the GroupInfoVo that the
            // service produces is returned.
            var groupinfo = await _groupService.UpdateGroupInfoAsync(int.Parse(userIdStr), groupId, dto);
            return Ok(new BaseResponse<GroupInfoVo>(groupinfo));
        }

        [HttpGet]
        [ProducesResponseType(typeof(BaseResponse<GroupInfoVo>), 200)]
        public async Task<IActionResult> GetGroupInfo([FromQuery] int groupId)
        {
            // Group info is looked up by groupId alone, with no caller id passed.
            var group = await _groupService.GetGroupInfoAsync(groupId);
            return Ok(new BaseResponse<GroupInfoVo>(group));
        }

        [HttpGet]
        [ProducesResponseType(typeof(BaseResponse<List<GroupNotificationVo>>), 200)]
        public async Task<IActionResult> GetGroupNotification([FromQuery] int groupId)
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);

            var data = await _groupService.GetGroupNotificationAsync(int.Parse(userIdStr));
            return Ok(new BaseResponse<List<GroupNotificationVo>>(data));
        }

    }
}
