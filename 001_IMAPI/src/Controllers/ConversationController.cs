/*
 * Exposes the signed-in user's conversations under api/Conversation: listing them, fetching one by
 * id, clearing all of them and deleting one. Each action reads the user id from the NameIdentifier
 * claim and passes it to the conversation service first, so each call is made on behalf of the
 * caller. int.Parse throws if that claim is absent or not numeric.
 */
using System.Security.Claims;
using IM_API.Dtos;
using IM_API.Dtos.Conversation;
using IM_API.Interface.Services;
using IM_API.VOs;
using IM_API.VOs.Conversation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace IM_API.Controllers
{
    [Authorize]
    [Route("api/[controller]/[action]")]
    [ApiController]
    public class ConversationController : ControllerBase
    {
        private readonly IConversationService _conversationSerivice;
        private readonly ILogger<ConversationController> _logger;
        public ConversationController(
            IConversationService conversationSerivice,
            ILogger<ConversationController> logger
        )
        {
            _conversationSerivice = conversationSerivice;
            _logger = logger;
        }
        [HttpGet]
        public async Task<IActionResult> List()
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);
            var list = await _conversationSerivice.GetConversationsAsync(int.Parse(userIdStr));
            var res = new BaseResponse<List<ConversationVo>>(list);
            return Ok(res);
        }
        [HttpGet]
        public async Task<IActionResult> Get([FromQuery] int conversationId)
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);

            // Both the caller's id and the requested conversationId go to the service, and the
            // single result is wrapped as one ConversationVo.
            var conversation = await _conversationSerivice.GetConversationByIdAsync(int.Parse(userIdStr), conversationId);
            var res = new BaseResponse<ConversationVo>(conversation);
            return Ok(res);
        }
        [HttpPost]
        public async Task<IActionResult> Clear()
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);

            await _conversationSerivice.ClearConversationsAsync(int.Parse(userIdStr));
            // The response carries no data; HTTP 200 with the empty wrapper is the only success
            // signal for Clear, and likewise for Delete.
            var res = new BaseResponse<object>();
            return Ok(res);
        }
        [HttpPost]
        public async Task<IActionResult> Delete(int cid)
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);
            await _conversationSerivice.DeleteConversationAsync(int.Parse(userIdStr), cid);
            var res = new BaseResponse<object>();
            return Ok(res);
        }
    }
}
