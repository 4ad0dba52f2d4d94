namespace IM_API.Tools
{
    /// <summary>
    /// 客户端监听的 SignalR 方法名
    /// </summary>
    public static class SignalRMethodDefine
    {
        public const string ReceiveMessage = "ReceiveMessage";
    }
}
