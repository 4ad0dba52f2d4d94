/*
 * Entity Framework store for upload tasks. It adds a task, finds one by its Guid id or by file
 * hash, and changes a task's status, saving each change immediately.
 */
using IM_API.Interface.Services;
using IM_API.Models;
using IM_API.Models.Upload;
using Microsoft.EntityFrameworkCore;

namespace IM_API.Services
{
    public class UploadTaskService : IUploadTaskService
    {
        private readonly ImContext _context;

        public UploadTaskService(ImContext context)
        {
            _context = context;
        }

        public async Task AddAsync(UploadTask task)
        {
            _context.UploadTasks.Add(task);
            await _context.SaveChangesAsync();
        }

        public async Task<UploadTask?> GetTaskAsync(Guid taskId)
        {
            return await _context.UploadTasks.FirstOrDefaultAsync(x => x.Id == taskId);
        }

        /// <summary>
        /// If several tasks share a hash, FirstOrDefaultAsync with no ordering returns whichever
        /// row the database yields first. It returns null when none match.
        /// </summary>
        public async Task<UploadTask?> GetTaskAsync(string hash)
        {
            return await _context.UploadTasks.FirstOrDefaultAsync(x => x.FileHash == hash);
        }

        public async Task UpdateStatusAsync(Guid taskId, UploadStatus status)
        {
            var task = await _context.UploadTasks
                .FirstOrDefaultAsync(x => x.Id == taskId);

            // An unknown taskId is ignored: nothing is saved and no error is raised.
            if (task != null)
            {
                task.Status = status;
                _context.UploadTasks.Update(task);
                await _context.SaveChangesAsync();
            }
        }
    }
}
