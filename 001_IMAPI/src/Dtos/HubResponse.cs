/*
 * A reply envelope returned from hub methods. It adds the invoked method's name and a
 * HubResponseType to the code, message and payload. The properties are init-only, so a value is
 * fixed once it is constructed. Three of the four constructors set Type to ActionStatus, and only
 * the last lets the caller choose the type and the data together.
 */
using IM_API.Tools;

namespace IM_API.Dtos
{
    public class HubResponse<T>
    {
        public int Code { get; init; }

        public string Method { get; init; }
        public HubResponseType Type { get; init; }
        public string Message { get; init; }
        public T Data { get; init; }
         
        public HubResponse(string method)
        {
            Code = CodeDefine.SUCCESS.Code;
            Message = CodeDefine.SUCCESS.Message;
            Type = HubResponseType.ActionStatus;
            Method = method;
        }
       
        public HubResponse(string method, T data)
        {
            Code = CodeDefine.SUCCESS.Code;
            Message = CodeDefine.SUCCESS.Message;
            Type = HubResponseType.ActionStatus;
            Data = data;
            Method = method;
        }
   
        /// <summary>
        /// The failure form, which ChatHub uses for AUTH_FAILED. Data is left at its default.
        /// </summary>
        public HubResponse(CodeDefine codedefine, string method)
        {
            Code = codedefine.Code;
            Method = method;
            Message = codedefine.Message;
            Type = HubResponseType.ActionStatus;
        }

        public HubResponse(CodeDefine codeDefine, string method,HubResponseType type, T data)
        {
            Code = codeDefine.Code;
            Method = method;
            Type = type;
            Message = codeDefine.Message;
            Data = data;
        }

    }
}
