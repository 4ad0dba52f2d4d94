/*
 * Handles file uploads through IStorageService, adding local part storage and progress reporting
 * backed by Redis. A task is created, an instruction is fetched for each part, and then the task
 * is completed with the list of parts. LocalUpload writes a part to disk under the content root
 * and records its number in a Redis set keyed by task. Events reads a per-task merge status hash
 * from Redis once a second and streams changes as server-sent events. Small files skip the part
 * flow and go to the storage service in one call.
 */
using IM_API.Dtos;
using IM_API.Interface.Services;
using IM_API.Services;
using IM_API.Tools;
using IM_API.VOs;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using StackExchange.Redis;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace IM_API.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    [ApiController]
    public class UploadController : ControllerBase
    {
        private readonly IWebHostEnvironment _env;
        private readonly IStorageService _storage;
        /// <summary>
        /// One Redis database handle is taken in the constructor and shared by part tracking and
        /// the progress stream.
        /// </summary>
        private readonly IDatabase _redis;
        public UploadController(IWebHostEnvironment env, IStorageService storage, IConnectionMultiplexer connectionMultiplexer)
        {
            _env = env;
            _storage = storage;
            _redis = connectionMultiplexer.GetDatabase();
        }

        [HttpPost("local/{taskId}/parts/{partNumber}")]
        [ProducesResponseType(typeof(BaseResponse<object>), 200)]
        public async Task<IActionResult> LocalUpload(Guid taskId, int partNumber, IFormFile file)
        {
            // Parts go beneath the content root, and CreateDirectory does nothing if the folder
            // already exists.
            var baseDir = Path.Combine(_env.ContentRootPath, "uploads");
            Directory.CreateDirectory(baseDir);

            // For part 3 of a task this gives uploads/temp/{taskId}/3.part.tmp, and sending the
            // same part again overwrites that file because File.Create truncates it.
            var path = Path.Combine(baseDir, "temp", taskId.ToString(), $"{partNumber}.part.tmp");
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);

            using var stream = System.IO.File.Create(path);
            await file.CopyToAsync(stream);

            // Part numbers are stored in a Redis set, so a repeated part is recorded only once.
            await _redis.SetAddAsync(RedisKeys.GetUploadPartKey(taskId), partNumber);

            return Ok(new BaseResponse<object>());
        }

        [HttpPost("CreateTask")]
        [ProducesResponseType(typeof(BaseResponse<CreateUploadTaskVo>), 200)]
        public async Task<IActionResult> CreateUpload(CreateUploadTaskDto dto)
        {
            var vo = await _storage.InitTaskAsync(dto);
            return Ok(new BaseResponse<CreateUploadTaskVo>(vo));
        }

        [HttpPost("CreatePart")]
        public async Task<IActionResult> CreatePart(Guid taskId, int partNum)
        {
            var vo = await _storage.CreatePartInstructionAsync(taskId, partNum);
            return Ok(new BaseResponse<UploadPartInstructionVo>(vo));
        }

        [HttpPost("CompleteTask")]
        public async Task<IActionResult> CompleteTask([FromQuery] Guid taskId, [FromBody] List<UploadPartDto> dtos)
        {
            // The storage service takes the client's part list for this task, and its result is
            // sent back as a string.
            var url = await _storage.CompleteAsync(taskId, dtos);
            return Ok(new BaseResponse<string>(data:url.ToString()));
        }



        [HttpGet("events/{taskId}")]
        [AllowAnonymous]
        public async Task Events(Guid taskId)
        {
            // The response stays open as a server-sent event stream, and each message is a "data:"
            // line followed by a blank line.
            Response.Headers.Add("Content-Type", "text/event-stream");
            Response.Headers.Add("Cache-Control", "no-cache");
            Response.Headers.Add("Connection", "keep-alive");

            // Holds the progress last sent, and a message is written only when the value read
            // differs from it.
            string lastProgress = "";

            // Polls once a second until the client disconnects or a Completed status has been
            // sent.
            while (!HttpContext.RequestAborted.IsCancellationRequested)
            {
                var hash = await _redis.HashGetAllAsync(RedisKeys.MergeStatus(taskId));

                // An empty hash means no status has been stored under the key yet.
                if (hash.Length == 0)
                {
                    await Task.Delay(1000);
                    continue;
                }

                var status = hash.FirstOrDefault(x => x.Name == "status").Value;
                var progress = hash.FirstOrDefault(x => x.Name == "progress").Value.ToString();
                var url = hash.FirstOrDefault(x => x.Name == "url").Value;

                if (progress != lastProgress)
                {
                    lastProgress = progress;
                    // UrlTools expands the stored url using the provider name, with this request's
                    // scheme and host as the base.
                    var data = new { status = status.ToString(), progress, url = UrlTools.GetFullUrl(url, _storage.ProviderName, $"{Request.Scheme}://{Request.Host}") };
                    await Response.WriteAsync($"data: {JsonSerializer.Serialize(data)}\n\n");
                    // Flushing pushes each event to the client at once instead of leaving it
                    // buffered.
                    await Response.Body.FlushAsync();

                    // The loop stops after the Completed event, and a status change without a
                    // progress change is never sent.
                    if (status == "Completed") break;

                }
                await Task.Delay(1000);
            }
        }

        [HttpPost("upload/{hash}")]
        public async Task<IActionResult> UploadSmallFile(IFormFile file, string hash)
        {
            using var stream = file.OpenReadStream();
            // The file's name, content type, length and the hash from the route are passed along,
            // and the resulting upload task is returned.
            var res =await _storage.UploadSmallFileAsync(stream, file.FileName, file.ContentType, file.Length, hash);
            return Ok(new BaseResponse<Models.Upload.UploadTask>(res));
        }
    }
}
