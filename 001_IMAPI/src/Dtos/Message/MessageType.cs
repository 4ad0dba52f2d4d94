/*
 * A hierarchy of attachment payloads. RequestMessageType holds the uploaded file's id and size.
 * BaseMessageType adds the storage location, format and free text. ImageDto adds a thumbnail and
 * pixel dimensions, and VideoDto inherits all of these and adds a length in seconds.
 */
using IM_API.Tools;

namespace IM_API.Dtos.Message
{
    /// <summary>
    /// 文本直接使用字符串发送，文件附件需要上传base64,url才使用这个对象
    /// </summary>
    public class RequestMessageType
    {
        public Guid FileId {  get; set; }
        public long Size { get; set; }
        public RequestMessageType() { }
    }

    /// <summary>
    /// 基础附件的定义
    /// </summary>
    public class BaseMessageType:RequestMessageType
    {
        /// <summary>
        /// Every field BaseMessageType adds is nullable, so an attachment may carry only the
        /// inherited id and size.
        /// </summary>
        public string? Url { get; set; }
        public string? Provider { get; set; }
        
        public string? Format { get; set; }       //image/png    audio/acc   video/ssd   file/pdf/office/exel     如果本身有名字就是file/filename
           
        // 额外扩展字段
        public string? Text { get; set; }
        public BaseMessageType() { }
    }

    /// <summary>
    /// 媒体图片文件
    /// </summary>
    public class ImageDto : BaseMessageType
    {
        public ImageDto() { }
        public string? Thumb { get; set; }             // 缩略图
        public int W { get; set; }                     // 图片宽度
        public int H { get; set; }                     // 图片高度
        

    }
    /// <summary>
    /// 视频消息类型
    /// </summary>
    public class VideoDto : ImageDto
    {
        public VideoDto() { }

        public int Duration { get; set; }              // 视频时长（秒）
    }
}
