/*
 * Record of one file upload task, keyed by a Guid created during mapping. It holds the file's
 * metadata, its chunk layout, where it is stored and the task status. ProviderUploadId and Url are
 * nullable, so either may be unset.
 */
namespace IM_API.Models.Upload
{
    /// <summary>
    /// 文件上传任务（小文件直传为一个分片）
    /// </summary>
    public class UploadTask
    {
        public Guid Id { get; set; }
        public string FileName { get; set; } = null!;
        public string ContentType { get; set; } = null!;
        public long FileSize { get; set; }
        public string FileHash { get; set; } = null!;
        public int ChunkSize { get; set; }
        public int TotalChunks { get; set; }
        /// <summary>
        /// 存储中的对象名
        /// </summary>
        public string ObjectName { get; set; } = null!;
        public string StorageProvider { get; set; } = null!;
        public string? ProviderUploadId { get; set; }
        public string? Url { get; set; }
        public UploadStatus Status { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
    }
}
