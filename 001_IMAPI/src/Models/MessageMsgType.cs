namespace IM_API.Models
{
    // 辅助枚举：消息类型
    public enum MessageMsgType
    {
        Text = 0, // 文本消息
        Image = 1,  // 图片消息
        Voice = 2,  // 语音消息
        Video = 3,  // 视频消息
        File = 4, // 文件消息
        /// <summary>
        /// Call types share numbering with message content types.
        /// </summary>
        VoiceChat = 5,    //语音聊天
        VideoChat = 6     //视频聊天
    }
}
