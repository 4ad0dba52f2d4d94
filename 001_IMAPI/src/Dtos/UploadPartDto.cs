/*
 * The part number and ETag for one chunk, declared as a partial class.
 */
namespace IM_API.Dtos
{
    /// <summary>
    /// 上传分片信息模型
    /// </summary>
    public partial class UploadPartDto
    {
        public int PartNumber { get; set; }
        public string ETag { get; set; }

        public UploadPartDto() { }
    }
}
