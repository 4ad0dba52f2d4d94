/*
 * Sends and pages chat messages for the signed-in user under api/Message. SendMessage first has
 * the message service process file URLs in the content. It then sends the message as private or
 * group, depending on ChatType. For any non-text result, it rewrites the returned content against
 * the current request's scheme and host. GetMessageList passes the caller's id and the query DTO
 * straight to the service.
 */
using System.Security.Claims;
using IM_API.Dtos;
using IM_API.Dtos.Message;
using IM_API.Interface.Services;
using IM_API.Models;
using IM_API.Tools;
using IM_API.VOs;
using IM_API.VOs.Message;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using ChatType = IM_API.Models.ChatType;

namespace IM_API.Controllers
{
    [Authorize]
    [Route("api/[controller]/[action]")]
    [ApiController]
    public class MessageController : ControllerBase
    {
        private readonly IMessageSevice _messageService;
        private readonly ILogger<MessageController> _logger;

        public MessageController(IMessageSevice messageService, ILogger<MessageController> logger)
        {
            _messageService = messageService;
            _logger = logger;
        }

        [HttpPost]
        [ProducesResponseType(typeof(BaseResponse<MessageBaseVo>), StatusCodes.Status200OK)]
        public async Task<IActionResult> SendMessage(MessageBaseDto dto)
        {
            var userIdstr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);
            var msgBaseVo = new MessageBaseVo();

            // 1. 处理 content 中的文件URL
            var handledMessage = await _messageService.HandleFileMessageContentAsync(dto);

            // 2. 发送消息
            if (dto.ChatType == ChatType.PRIVATE)
                msgBaseVo = await _messageService.SendPrivateMessageAsync(int.Parse(userIdstr), dto.ReceiverId, handledMessage);
            else
                msgBaseVo = await _messageService.SendGroupMessageAsync(int.Parse(userIdstr), dto.ReceiverId, handledMessage);
            if (msgBaseVo.Type != MessageMsgType.Text)
            {
                var request = HttpContext?.Request;
                var baseUrl = $"{request.Scheme}://{request.Host}";
                
                msgBaseVo.Content = UrlTools.ProcessMessageUrl(msgBaseVo.Content, baseUrl);
            }
            var res = new BaseResponse<MessageBaseVo>(msgBaseVo);
            return Ok(res);
        }

        [HttpGet]
        [ProducesResponseType(typeof(BaseResponse<List<MessageBaseVo>>), StatusCodes.Status200OK)]
        public async Task<IActionResult> GetMessageList([FromQuery] MessageQueryDto dto)
        {
            var userIdStr = User.FindFirstValue(System.Security.Claims.ClaimTypes.NameIdentifier);

            var msgList = await _messageService.GetMessagesAsync(int.Parse(userIdStr), dto);

            var res = new BaseResponse<List<MessageBaseVo>>(msgList);
            return Ok(res);
        }
    }
}
