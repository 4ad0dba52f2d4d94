/*
 * A status message for SignalR clients built from a SignalRResponseType and an optional
 * CodeDefine. The type is stored as its enum name through ToString, and in both constructors
 * Status copies the same text as Message.
 */
using IM_API.Tools;

namespace IM_API.Dtos
{
    public class SignalRResponseDto
    {
        public string Type { get; set; }
        public string Message { get; set; }
        public int Code { get; set; }

        public string Status { get; set; }


        public SignalRResponseDto(SignalRResponseType type, CodeDefine codeDefine)
        {
            Type = type.ToString();
            Code = codeDefine.Code;
            Message = codeDefine.Message;
            Status = codeDefine.Message;
        }

        public SignalRResponseDto(SignalRResponseType type)
        {
            Type = type.ToString();
            Code = CodeDefine.SUCCESS.Code;
            Message = CodeDefine.SUCCESS.Message;
            Status = CodeDefine.SUCCESS.Message;
        }
    }
}
