/*
 * Wraps an API result as a numeric code, a message and an optional payload. Every constructor
 * without an explicit code fills in the success code from CodeDefine. Only the (int, string, ...)
 * and CodeDefine constructors can build a failure envelope, which is how the global exception
 * filter uses it.
 */
using IM_API.Tools;

namespace IM_API.Dtos
{
    public class BaseResponse<T>
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }

        public BaseResponse(string msg, T data)
        {
            Code = CodeDefine.SUCCESS.Code;
            Message = msg;
            Data = data;
        }

        public BaseResponse(T data)
        {
            Code = CodeDefine.SUCCESS.Code;
            Message = CodeDefine.SUCCESS.Message;
            Data = data;
        }

        /// <summary>
        /// Data stays at default(T), null for reference types, so this form suits success replies
        /// that carry only a message.
        /// </summary>
        public BaseResponse(string msg)
        {
            Code = CodeDefine.SUCCESS.Code;
            Message = msg;
        }

        public BaseResponse(int code, string message, T data)
        {
            Code = code;
            Message = message;
            Data = data;
        }

        public BaseResponse(int code, string message)
        {
            Code = code;
            Message = message;

        }

        public BaseResponse(CodeDefine codeDefine)
        {
            Code = codeDefine.Code;
            Message = codeDefine.Message;
        }

        public BaseResponse()
        {
            Code = CodeDefine.SUCCESS.Code;
            Message = CodeDefine.SUCCESS.Message;
        }
    }
}
