/*
 * Shapes the replies of chunked uploads and the body of file messages. A created task reports its
 * id, chunk size, chunk count and whether the file is already done. Each part gets its own method,
 * URL and headers, and file content keeps fixed JSON names.
 */
using Newtonsoft.Json;

namespace IM_API.VOs
{
    /// <summary>
    /// 创建上传任务的结果；Skip 为同一文件已上传完成
    /// </summary>
    public class CreateUploadTaskVo
    {
        public Guid TaskId { get; set; }
        public int ChunkSize { get; set; }
        public int TotalChunks { get; set; }
        public bool Skip { get; set; }
    }

    /// <summary>
    /// 单个分片的上传方式
    /// </summary>
    public class UploadPartInstructionVo
    {
        public int PartNumber { get; set; }
        public bool Skip { get; set; }
        public string? Method { get; set; }
        public string? Url { get; set; }
        /// <summary>
        /// Starts empty rather than null, so a part with no extra headers serialises as an empty
        /// object.
        /// </summary>
        public Dictionary<string, string> Headers { get; set; } = new();
    }

    /// <summary>
    /// 文件消息的内容，字段名同发送时的 {"fileId","url","provider","size"}
    /// </summary>
    public class FileMessageContentVo
    {
        [JsonProperty("fileId")] public Guid FileId { get; set; }
        [JsonProperty("url")] public string? Url { get; set; }
        [JsonProperty("provider")] public string? Provider { get; set; }
        [JsonProperty("size")] public long Size { get; set; }
    }
}
