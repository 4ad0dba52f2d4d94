/*
 * A business exception that carries a numeric code with its message. GlobalExceptionFilter turns
 * it into a BaseResponse with that code and message.
 */
using IM_API.Tools;

namespace IM_API.Exceptions
{
    public class BaseException:Exception
    {
        public int Code { get; set; }
        public BaseException(int code, string message):base(message)
        {
            Code = code;            
        }

        public BaseException(CodeDefine codeDefine) : base(codeDefine.Message) {
            Code = codeDefine.Code;
        }
    }
}
