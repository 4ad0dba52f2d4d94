/*
 * Stores uploads on the server's disk under an uploads folder in the content root, and tracks
 * progress in Redis and the upload task service. A chunked upload starts with InitTaskAsync, which
 * reuses a task with the same file hash or creates one with an object name and chunk count.
 * CreatePartInstructionAsync then tells the client either to skip a chunk already in the task's
 * Redis part set or to POST it to this API. CompleteAsync checks that every chunk is recorded and
 * publishes a merge event. MergeAsync joins the temp chunk files into the final file, reports
 * progress in a Redis hash and cleans up. UploadSmallFileAsync skips chunking and writes a single
 * stream straight to disk.
 */
using AutoMapper;
using IM_API.Configs.Options;
using IM_API.Domain.Events;
using IM_API.Dtos;
using IM_API.Exceptions;
using IM_API.Interface.Services;
using IM_API.Models.Upload;
using IM_API.Tools;
using IM_API.VOs;
using MassTransit;
using StackExchange.Redis;
using System.Security.Claims;

namespace IM_API.Services
{
    public class LocalStorageService : IStorageService
    {
        private readonly IMapper _mapper;
        private readonly IHttpContextAccessor _httpContext;
        /// <summary>
        /// Bound from the FileUploadOptions section at construction. Only ChunkSize is read, when
        /// sizing new chunked tasks.
        /// </summary>
        private FileUploadOptions _options;
        private readonly IUploadTaskService _uploadTaskService;
        private readonly IDatabase _redis;
        private readonly IHostEnvironment _env;
        private readonly ILogger<LocalStorageService> _logger;
        private readonly IPublishEndpoint _endpoint;

        /// <summary>
        /// In proxy mode the part instructions send clients to this API's own upload endpoint
        /// rather than to an external store.
        /// </summary>
        public UploadMode Mode => UploadMode.Proxy;

        public string ProviderName => "Local";

        public LocalStorageService(
            IMapper mapper,
            IHttpContextAccessor httpContextAccessor,
            IConfiguration configuration,
            IUploadTaskService uploadTaskService,
            IConnectionMultiplexer connectionMultiplexer,
            IHostEnvironment hostEnvironment,
            ILogger<LocalStorageService> logger,
            IPublishEndpoint publishEndpoint)
        {
            _mapper = mapper;
            _httpContext = httpContextAccessor;
            _options = configuration.GetSection("FileUploadOptions").Get<FileUploadOptions>();
            _uploadTaskService = uploadTaskService;
            _redis = connectionMultiplexer.GetDatabase();
            _env = hostEnvironment;
            _logger = logger;
            _endpoint = publishEndpoint;
        }

        /// <summary>
        /// Only checks that every chunk number is present in the Redis part set. The merge itself
        /// is requested by publishing an event, so the returned id means the merge was queued, not
        /// finished.
        /// </summary>
        public async Task<Guid> CompleteAsync(Guid taskId, List<UploadPartDto> parts)
        {
            var task = await _uploadTaskService.GetTaskAsync(taskId);
            if (task == null)
            {
                throw new BaseException(CodeDefine.CHUNKE_NOT_FOUND);
            }
            // 批量检查所有分片是否存在
            var partsToCheck = Enumerable.Range(1, task.TotalChunks)
                                     .Select(i => (RedisValue)i)
                                     .ToArray();
            // One call checks chunk numbers 1 through TotalChunks against the task's part set and
            // yields one boolean per number; for TotalChunks 3 it asks about 1, 2 and 3. With
            // TotalChunks 0 the list is empty, All returns true and the event is still published.
            var results = await _redis.SetContainsAsync(RedisKeys.GetUploadPartKey(taskId), partsToCheck);
            var isAllUploaded = results.All(exists => exists);
            // 确认分片全上传之后才继续
            if (!isAllUploaded)
            {
                throw new BaseException(CodeDefine.CHUNKE_NOT_FOUND);
            }
            // The event carries the task id, chunk count and object name, plus the caller's parts
            // list unchanged. OperatorId is fixed at 0.
            await _endpoint.Publish(new UploadMergeEvent
            {
                AggregateId = taskId.ToString(),
                OccurredAt = DateTime.UtcNow,
                EventId = Guid.NewGuid(),
                OperatorId = 0,
                Parts = parts,
                TaskId = taskId,
                ChunckCount = task.TotalChunks,
                ObjectName = task.ObjectName
            });
            return taskId;
        }

        /// <summary>
        /// Takes the same values the merge event carries. Chunks are read from
        /// uploads/temp/{taskId}/{i}.part.tmp and appended in number order to
        /// uploads/files/{objectName}. The folder part of objectName is created first, so nested
        /// object names have somewhere to be written.
        /// </summary>
        public async Task MergeAsync(Guid taskId, string objectName, int totalChunks, List<UploadPartDto> parts)
        {
            string baseDir = Path.Combine(_env.ContentRootPath, "uploads");
            string tempPath = Path.Combine(baseDir, "temp", taskId.ToString());
            string finalPath = Path.Combine(baseDir, "files", objectName);
            string finalDir = Path.GetDirectoryName(finalPath);
            Directory.CreateDirectory(finalDir);
            try
            {
                // FileMode.Create truncates any existing file at the final path, so a repeated
                // merge starts from an empty file.
                using (var finalStream = new FileStream(finalPath, FileMode.Create))
                {
                    for (int i = 1; i <= totalChunks; i++) // 必须顺序合并
                    {
                        double progress = (i * 100.0) / totalChunks;
                        // Progress is written on every fifth chunk and on the last one, before
                        // that chunk is copied. For 12 chunks the hash gets 41.67 at chunk 5,
                        // 83.33 at chunk 10 and 100.00 at chunk 12.
                        if (i % 5 == 0 || i == totalChunks)
                        {
                            // 在Redis中记录合并进度
                            await _redis.HashSetAsync(RedisKeys.MergeStatus(taskId), new HashEntry[]
                                            {
                                                new HashEntry("status", "processing"),
                                                new HashEntry("progress", progress.ToString("F2"))
                                            });
                        }
                        string chunkPath = Path.Combine(tempPath, $"{i}.part.tmp");
                        // A missing chunk file raises CHUNKE_NOT_FOUND, which the catch filter
                        // below lets through unchanged.
                        if (!File.Exists(chunkPath))
                        {
                            throw new BaseException(CodeDefine.CHUNKE_NOT_FOUND);
                        }
                        using var chunkStream = new FileStream(chunkPath, FileMode.Open);
                        await chunkStream.CopyToAsync(finalStream);
                    }
                    // Cleanup runs only after every chunk has been copied. It deletes the temp
                    // folder, then the Redis part set, marks the task Completed, and finally sets
                    // the status hash to Completed with the object name as url.
                    Directory.Delete(tempPath, true);
                    await _redis.KeyDeleteAsync(RedisKeys.GetUploadPartKey(taskId));
                    await _uploadTaskService.UpdateStatusAsync(taskId, UploadStatus.Completed);
                    await _redis.HashSetAsync(RedisKeys.MergeStatus(taskId), new HashEntry[]
                    {
                        new HashEntry("status", "Completed"),
                        new HashEntry("progress", "100"),
                        new HashEntry("url",objectName)
                    });
                }
            }
            catch (Exception e) when (e is not BaseException)
            {
                // Only failures that are not BaseException reach here, such as IO or Redis errors.
                // They are logged and replaced by CHUNKE_COMBINE_FAIL.
                _logger.LogError(e, e.Message);
                throw new BaseException(CodeDefine.CHUNKE_COMBINE_FAIL);
            }
        }
        public async Task<VOs.UploadPartInstructionVo> CreatePartInstructionAsync(Guid taskId, int partNumer)
        {
            // A part already recorded in the Redis set gets Skip true with no Url or Method, so a
            // resumed upload does not send it again.
            if (await _redis.SetContainsAsync(
                RedisKeys.GetUploadPartKey(taskId),
                partNumer)) // 分片已上传，跳过
            {
                return new UploadPartInstructionVo()
                {
                    PartNumber = partNumer,
                    Skip = true,
                    Headers = new Dictionary<string, string>()
                };
            }
            // 分片未上传，直接返回后端分片上传地址
            var request = _httpContext.HttpContext.Request;
            string scheme = request.Scheme; // "http" 或 "https"
            string host = request.Host.Value; // 包括域名 + 端口（如 "localhost:5000"）
            // The target is built from the current request's scheme and host plus
            // /api/upload/local/{taskId}/parts/{partNumer}, so this needs an active HttpContext.
            string baseUrl = $"{scheme}://{host}/api/upload/local/{taskId}/parts/{partNumer}";
            var headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "multipart/form-data");
            return new UploadPartInstructionVo()
            {
                Method = "POST",
                PartNumber = partNumer,
                Skip = false,
                Url = baseUrl,
                Headers = headers
            };
        }
        /// <summary>
        /// 文件上传生成保存文件夹地址
        /// </summary>
        /// <param name="objectname">文件Key</param>
        public string GetDownloadUrl(string objectname)
        {
            // Returns an absolute disk path, not a URL: uploads/files/{objectname} under the
            // content root. Its folder is created first so the caller can open the file for
            // writing.
            string baseDir = Path.Combine(_env.ContentRootPath, "uploads");
            string finalPath = Path.Combine(baseDir, "files", objectname);
            string finalDir = Path.GetDirectoryName(finalPath);
            Directory.CreateDirectory(finalDir);
            return finalPath;
        }
        public async Task<UploadTask> UploadSmallFileAsync(Stream stream, string fileName, string fileType, long size, string hash)
        {
            var request = _httpContext.HttpContext?.Request;
            var baseUrl = $"{request.Scheme}://{request.Host}";
            // Deduplicates by content hash, but only completed tasks are reused. For those, Url is
            // rebuilt from the current request's base URL instead of returning the stored value.
            var taskOld = await _uploadTaskService.GetTaskAsync(hash);
            if (taskOld != null && taskOld.Status == UploadStatus.Completed)
            {
                taskOld.Url = UrlTools.GetFullUrl(taskOld.ObjectName, ProviderName, baseUrl);
                return taskOld;
            }
            // The user id comes from the NameIdentifier claim, and int.Parse throws if that claim
            // is missing or not numeric.
            string userId = _httpContext.HttpContext?.User.FindFirstValue(ClaimTypes.NameIdentifier);
            string objectname = ObjectNameGenerator.Generate(new ObjectNameContext
            {
                ContentType = fileType,
                FileName = fileName,
                UserId = int.Parse(userId)
            });
            var path = GetDownloadUrl(objectname);
            using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                await stream.CopyToAsync(fileStream);
            }
            // Recorded as an already completed one-chunk task whose chunk size equals the whole
            // file, so later lookups by hash find it as finished.
            var task = new UploadTask
            {
                CreatedAt = DateTime.UtcNow,
                ChunkSize = (int)size,
                ContentType = fileType,
                FileHash = hash,
                FileName = fileName,
                FileSize = size,
                Id = Guid.NewGuid(),
                ObjectName = objectname,
                Url = UrlTools.GetFullUrl(objectname, ProviderName, baseUrl),
                ProviderUploadId = Guid.NewGuid().ToString(),
                Status = UploadStatus.Completed,
                StorageProvider = ProviderName,
                TotalChunks = 1,
            };
            await _uploadTaskService.AddAsync(task);
            return task;
        }

        public async Task<CreateUploadTaskVo> InitTaskAsync(CreateUploadTaskDto dto)
        {
            string userId = _httpContext.HttpContext.User.FindFirstValue(ClaimTypes.NameIdentifier);
            var task = _mapper.Map<UploadTask>(dto);
            // If a task with the same hash exists, it is returned instead of creating a new one.
            // Skip is true only when that task has completed, so an unfinished task resumes with
            // its original object name and chunk layout.
            var taskOld = await _uploadTaskService.GetTaskAsync(dto.FileHash);
            if (taskOld != null)
            {
                var t = _mapper.Map<CreateUploadTaskVo>(taskOld);
                t.Skip = false;
                if (taskOld.Status == UploadStatus.Completed)
                {
                    t.Skip = true;
                }
                return t;
            }
            task.ObjectName = ObjectNameGenerator.Generate(new ObjectNameContext
            {
                ContentType = task.ContentType,
                FileName = task.FileName,
                UserId = int.Parse(userId)
            });
            task.StorageProvider = ProviderName;
            task.ProviderUploadId = Guid.NewGuid().ToString();
            task.ChunkSize = _options.ChunkSize;
            // The chunk count rounds up: with ChunkSize 4 and FileSize 10 the division gives 2.5,
            // so 3 chunks are expected and the last is partial. A FileSize of 0 gives 0 chunks.
            task.TotalChunks = (int)Math.Ceiling((double)task.FileSize / _options.ChunkSize);
            await _uploadTaskService.AddAsync(task);
            return _mapper.Map<CreateUploadTaskVo>(task);
        }
    }
}
