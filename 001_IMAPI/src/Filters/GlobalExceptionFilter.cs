/*
 * Converts exceptions that escape MVC actions into a BaseResponse JSON body. A BaseException keeps
 * its own code and message and is logged as a warning. Any other exception is logged as an error
 * and reported to the client only as SYSTEM_ERROR, without its message text.
 */
using IM_API.Dtos;
using IM_API.Exceptions;
using IM_API.Tools;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;


namespace IM_API.Filters
{

    /// <summary>
    /// 全局异常过滤器 (Global Exception Filter)
    /// </summary>
    public class GlobalExceptionFilter : IExceptionFilter
    {
        private readonly ILogger<GlobalExceptionFilter> _logger;

        public GlobalExceptionFilter(ILogger<GlobalExceptionFilter> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// 在业务层的异常抛出后被执行
        /// </summary>
        public void OnException(ExceptionContext context)
        {
            // 如果是自定义异常，直接返回错误信息
            if (context.Exception is BaseException baseException)
            {
                _logger.LogWarning(context.Exception, context.Exception.Message);

                var resultData = new BaseResponse<object>(baseException.Code, baseException.Message);
                // No StatusCode is set on the JsonResult, so the failure shows in the body's Code
                // rather than in a chosen HTTP status.
                context.Result = new JsonResult(resultData);
            }
            else
            {
                // 记录未知异常日志
                _logger.LogError(context.Exception, context.Exception.Message);

                // 返回统一错误响应
                var resultData = new BaseResponse<object>(CodeDefine.SYSTEM_ERROR);
                context.Result = new JsonResult(resultData);
            }

            // 标记异常已处理
            context.ExceptionHandled = true;
        }
    }
}
