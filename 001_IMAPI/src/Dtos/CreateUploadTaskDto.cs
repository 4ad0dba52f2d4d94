/*
 * A request model whose string fields start as null!, so nothing here rejects a missing name,
 * content type or hash.
 */
namespace IM_API.Dtos
{
    /// <summary>
    /// 开始上传前提交创建上传分片任务的信息
    /// </summary>
    public class CreateUploadTaskDto
    {
        public long FileSize { get; set; }
        public string FileName { get; set; } = null!;
        public string ContentType { get; set; } = null!;
        public string FileHash { get; set; } = null!;

        public CreateUploadTaskDto() { }
    }
}
