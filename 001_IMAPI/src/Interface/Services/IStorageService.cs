using IM_API.Dtos;
using IM_API.Models.Upload;
using IM_API.VOs;

namespace IM_API.Interface.Services
{
    /// <summary>
    /// Proxy and Direct set how file bytes reach storage for a provider.
    /// </summary>
    public enum UploadMode
    {
        Proxy,
        Direct
    }
    /// <summary>
    /// 文件存储
    /// </summary>
    public interface IStorageService
    {
        /// <summary>
        /// 提供商
        /// </summary>
        string ProviderName { get; }
        /// <summary>
        /// 直传或者代理
        /// </summary>
        UploadMode Mode { get; }
        /// <summary>
        /// 初始化Bucket和任务信息
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        Task<CreateUploadTaskVo> InitTaskAsync(CreateUploadTaskDto dto);
        /// <summary>
        /// 生成预签名头 
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="partNumer"></param>
        /// <returns></returns>
        Task<UploadPartInstructionVo> CreatePartInstructionAsync(Guid taskId, int partNumer);
        /// <summary>
        /// 提交分片
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        Task<Guid> CompleteAsync(Guid taskId, List<UploadPartDto> parts);
        /// <summary>
        /// totalChunks and parts are passed together so the merge can be checked against the
        /// expected count.
        /// </summary>
        Task MergeAsync(Guid taskId, string objectName, int totalChunks, List<UploadPartDto> parts);

        /// <summary>
        /// 普通上传
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="fileName"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        Task<UploadTask> UploadSmallFileAsync(Stream stream,string fileName, string fileType, long size, string hash);
        /// <summary>
        /// 获取下载链接
        /// </summary>
        /// <param name="objectname"></param>
        /// <returns></returns>
        string GetDownloadUrl(string objectname);
    }
}
