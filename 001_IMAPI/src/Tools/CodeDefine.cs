/*
 * Holds the fixed set of business status codes as shared static instances, each pairing a numeric
 * Code with a message. Codes are grouped by thousands: 0 is success, 1000s are general errors,
 * 2000s concern users, 3000s friends, 4000s groups and 5000s files. Services throw BaseException
 * with one of these instances.
 */
namespace IM_API.Tools
{
    /// <summary>
    /// 业务状态码定义：BaseResponse、HubResponse 与 BaseException 共用
    /// </summary>
    public class CodeDefine
    {
        /// <summary>
        /// Code and Message are get-only, so an instance never changes after construction; the
        /// public constructor still allows codes outside this list.
        /// </summary>
        public int Code { get; }
        public string Message { get; }

        public CodeDefine(int code, string message)
        {
            Code = code;
            Message = message;
        }

        public static readonly CodeDefine SUCCESS = new(0, "操作成功");
        public static readonly CodeDefine SYSTEM_ERROR = new(1000, "系统错误");
        public static readonly CodeDefine PARAMETER_ERROR = new(1001, "参数错误");
        public static readonly CodeDefine AUTH_FAILED = new(1002, "认证失败");

        public static readonly CodeDefine USER_NOT_FOUND = new(2001, "用户不存在");
        public static readonly CodeDefine PASSWORD_ERROR = new(2002, "密码错误");
        public static readonly CodeDefine USER_EXISTS = new(2003, "用户名已存在");

        public static readonly CodeDefine ALREADY_FRIENDS = new(3001, "已经是好友");
        public static readonly CodeDefine FRIEND_RELATION_NOT_FOUND = new(3002, "好友关系不存在");
        public static readonly CodeDefine FRIEND_REQUEST_EXISTS = new(3003, "好友请求已存在");
        public static readonly CodeDefine FRIEND_REQUEST_NOT_FOUND = new(3004, "好友请求不存在");
        public static readonly CodeDefine FRIEND_REQUEST_REJECTED = new(3005, "好友请求被拒绝");
        public static readonly CodeDefine INVALID_ACTION = new(3006, "无效的操作");

        public static readonly CodeDefine GROUP_NOT_FOUND = new(4001, "群聊不存在");
        public static readonly CodeDefine NO_GROUP_PERMISSION = new(4002, "没有群聊权限");

        public static readonly CodeDefine FILE_NOT_FOUND = new(5001, "文件不存在");
        public static readonly CodeDefine CHUNKE_NOT_FOUND = new(5002, "分片不存在");
        public static readonly CodeDefine CHUNKE_COMBINE_FAIL = new(5003, "分片合并失败");
    }
}
