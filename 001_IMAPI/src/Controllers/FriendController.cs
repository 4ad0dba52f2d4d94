/*
 * Handles friend relationships for the signed-in user under api/Friend. Actions send a request,
 * page the requests, accept or reject one, page the friend list, and delete or block a friend.
 * Each action takes the acting user's id from the NameIdentifier claim and passes it to the friend
 * service. The controller keeps no state of its own and only wraps results in BaseResponse.
 */
using System.Security.Claims;
using AutoMapper;
using IM_API.Dtos;
using IM_API.Dtos.Friend;
using IM_API.Interface.Services;
using IM_API.Models;
using IM_API.Tools;
using IM_API.VOs;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using FriendRequestDto = IM_API.Dtos.Friend.FriendRequestDto;
using FriendRequestHandleDto = IM_API.Dtos.Friend.FriendRequestHandleDto;
using FriendInfoDto = IM_API.Dtos.Friend.FriendInfoDto;
using HandleFriendRequestDto = IM_API.Dtos.Friend.HandleFriendRequestDto;

namespace IM_API.Controllers
{
    [Authorize]
    [Route("api/[controller]/[action]")]
    [ApiController]
    public class FriendController : ControllerBase
    {
        private readonly IFriendSerivce _friendService;
        private readonly ILogger<FriendController> _logger;
        public FriendController(
            IFriendSerivce friendService,
            ILogger<FriendController> logger
        )
        {
            _friendService = friendService;
            _logger = logger;
        }
        [HttpPost]
        public async Task<IActionResult> Request(FriendRequestDto dto)
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);
            var userId = int.Parse(userIdStr);
            // The sender is overwritten with the authenticated id, so any FromUserId the client
            // put in the body is replaced.
            dto.FromUserId = userId;
            await _friendService.SendFriendRequestAsync(dto);
            var res = new BaseResponse<object>();
            return Ok(res);
        }

        [HttpGet]
        public async Task<IActionResult> Requests(int page, int limit, bool desc)
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);
            var userId = int.Parse(userIdStr);
            var list = await _friendService.GetFriendRequestListAsync(userId, page, limit, desc);
            var res = new BaseResponse<List<FriendRequestResDto>>(list);
            return Ok(res);
        }

        [HttpPost]
        public async Task<IActionResult> HandleRequest([FromQuery] int id, [FromBody] FriendRequestHandleDto dto)
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);
            // The request id from the query and the remark and action from the body are merged
            // into one service DTO that describes the decision.
            var request = new HandleFriendRequestDto()
            {
                    RequestId = id,
                    RemarkName = dto.RemarkName,
                    Action = dto.Action
            };
            await _friendService.HandleFriendRequestAsync(int.Parse(userIdStr), request);
            var res = new BaseResponse<object>();
            return Ok(res);
        }

        [HttpGet]
        public async Task<IActionResult> List(int page, int limit, bool desc)
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);
            var userId = int.Parse(userIdStr);
            var list = await _friendService.GetFriendListAsync(userId, page, limit, desc);
            var res = new BaseResponse<List<FriendInfoDto>>(list);
            return Ok(res);
        }
        /// <summary>
        /// The action's template is appended to the controller route, giving
        /// api/Friend/Delete/{friendId}, and friendId is read from that path segment.
        /// </summary>
        [HttpPost("{friendId}")]
        public async Task<IActionResult> Delete([FromRoute] int friendId)
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);
            await _friendService.DeleteFriendAsync(int.Parse(userIdStr), friendId);
            return Ok(new BaseResponse<object>());
        }
        /// <summary>
        /// Same route shape as Delete, api/Friend/Block/{friendId}, with the same claim-to-id step;
        /// only the service call differs.
        /// </summary>
        [HttpPost("{friendId}")]
        public async Task<IActionResult> Block([FromRoute] int friendId)
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);
            await _friendService.BlockeFriendAsync(int.Parse(userIdStr), friendId);
            return Ok(new BaseResponse<object>());
        }


    }
}
