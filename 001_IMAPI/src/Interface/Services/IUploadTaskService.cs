/*
 * Stores upload tasks and tracks their UploadStatus. A task can be looked up by its Guid or by a
 * content hash, and either lookup may return null.
 */
using IM_API.Models.Upload;

namespace IM_API.Interface.Services
{
    public interface IUploadTaskService
    {
        /// <summary>
        /// 添加任务
        /// </summary>
        Task AddAsync(UploadTask task);

        /// <summary>
        /// 获取任务
        /// </summary>
        Task<UploadTask?> GetTaskAsync(Guid taskId);

        Task<UploadTask?> GetTaskAsync(string hash);
        Task UpdateStatusAsync(Guid taskId, UploadStatus status);
    }
}
