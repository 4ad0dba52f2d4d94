namespace IM_API.Models
{
    // 辅助枚举：可定义的登录状态
    public enum LoginState//状态码字符串太长，而且有默认值，很容易出错
    {
        Success = 0,   //成功
        /// <summary>
        /// Numeric codes in place of long status strings, with 0 meaning success.
        /// </summary>
        Unauthenticated = 1,   //账户不存在
        Declined = 2    //密码不正确

    }
}
