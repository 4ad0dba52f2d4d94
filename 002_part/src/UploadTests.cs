/*
 * Integration tests for the upload API, covering two paths. Small files go up in one request keyed
 * by a hash. Large files go through a chunked flow: a task is created, each part is posted to the
 * URL CreatePart returns, the task is completed, and a server-sent event stream reports when the
 * merged file is ready. Each download is compared byte for byte with what was sent, and repeated
 * hashes check that the existing task is returned instead of a new one.
 */
using System.Text.Json;
using IM_API.Tools;
using Xunit;
using static ApiFactory;

/// <summary>Small files, and chunked uploads merged by the consumer.</summary>
[Collection("api")]
public class UploadTests
{
    private readonly ApiFactory _api;
    public UploadTests(ApiFactory api) => _api = api;

    /// <summary>
    /// Sends the bytes as the multipart field file and parses the body whatever the status, so
    /// callers can read either the data or the error code.
    /// </summary>
    private static async Task<JsonElement> PostFile(HttpClient http, string url, byte[] bytes, string name = "f.bin")
    {
        var form = new MultipartFormDataContent { { new ByteArrayContent(bytes), "file", name } };
        var res = await http.PostAsync(url, form);
        return JsonDocument.Parse(await res.Content.ReadAsStringAsync()).RootElement;
    }

    /// <summary>
    /// Turns an absolute URL into a relative path so the request goes through the test client's
    /// base address.
    /// </summary>
    private static string PathOf(string absoluteUrl) => new Uri(absoluteUrl).PathAndQuery.TrimStart('/');

    [Fact]
    public async Task Small_file_downloads_the_same_bytes_and_its_hash_returns_the_first_task()
    {
        var user = await _api.NewUserAsync();
        // Random bytes and a random hash make each run start a new task.
        var bytes = Guid.NewGuid().ToByteArray();
        var hash = Guid.NewGuid().ToString("N");
        var task = Data(await PostFile(user.Http, $"api/upload/upload/{hash}", bytes, "small.bin"));
        Assert.Equal(bytes.Length, task.GetProperty("fileSize").GetInt64());
        Assert.Equal(bytes, await _api.CreateClient().GetByteArrayAsync(PathOf(task.GetProperty("url").GetString()!)));

        // The same hash with different bytes and name returns the first task, id and url
        // unchanged, so the hash alone identifies the file.
        var again = Data(await PostFile(user.Http, $"api/upload/upload/{hash}", new byte[] { 9 }, "other.bin"));
        Assert.Equal(task.GetProperty("id").GetString(), again.GetProperty("id").GetString());
        Assert.Equal(task.GetProperty("url").GetString(), again.GetProperty("url").GetString());
    }

    [Fact]
    public async Task Chunked_upload_is_merged_by_the_consumer_and_streamed_as_completed()
    {
        var user = await _api.NewUserAsync();
        var bytes = Enumerable.Range(0, 10).Select(i => (byte)(i * 7)).ToArray();
        var hash = Guid.NewGuid().ToString("N");
        var task = Data(await Call(user.Http, "api/upload/CreateTask", new { fileSize = bytes.Length, fileName = "c.txt", contentType = "text/plain", fileHash = hash }));
        // Ten bytes with a chunk size of 4 need 3 chunks (4 + 4 + 2), and a new hash is not
        // skipped.
        Assert.Equal((4, 3, false), (task.GetProperty("chunkSize").GetInt32(), task.GetProperty("totalChunks").GetInt32(), task.GetProperty("skip").GetBoolean()));
        var taskId = task.GetProperty("taskId").GetString();

        for (var n = 1; n <= 3; n++)
        {
            var part = Data(await Call(user.Http, $"api/upload/CreatePart?taskId={taskId}&partNum={n}", new { }));
            Assert.Equal("POST", part.GetProperty("method").GetString());
            // Part n covers bytes (n - 1) * 4 onward, up to 4 of them; part 3 gets only indexes 8
            // and 9.
            Data(await PostFile(user.Http, PathOf(part.GetProperty("url").GetString()!), bytes.Skip((n - 1) * 4).Take(4).ToArray()));
        }
        // Asking again for a part already uploaded reports skip instead of handing out a new URL.
        Assert.True(Data(await Call(user.Http, $"api/upload/CreatePart?taskId={taskId}&partNum=2", new { })).GetProperty("skip").GetBoolean());
        var parts = Enumerable.Range(1, 3).Select(n => new { partNumber = n, eTag = "" });
        Assert.Equal(taskId, Data(await Call(user.Http, $"api/upload/CompleteTask?taskId={taskId}", parts)).GetString());

        // ResponseHeadersRead lets the event stream be read as it arrives, not buffered until the
        // server closes it.
        using var events = await _api.CreateClient().GetAsync($"api/upload/events/{taskId}", HttpCompletionOption.ResponseHeadersRead);
        using var reader = new StreamReader(await events.Content.ReadAsStreamAsync());
        JsonElement last;
        do
        {
            // Each read is capped at 20 seconds so a stalled stream fails the test instead of
            // hanging.
            var line = await reader.ReadLineAsync().WaitAsync(TimeSpan.FromSeconds(20));
            Assert.NotNull(line);
            // Lines that are not data lines, such as blank separators, reset last so the loop
            // keeps reading.
            if (!line!.StartsWith("data: ")) { last = default; continue; }
            last = JsonDocument.Parse(line[6..]).RootElement;
        } while (last.ValueKind != JsonValueKind.Object || last.GetProperty("status").GetString() != "Completed");
        Assert.Equal(bytes, await _api.CreateClient().GetByteArrayAsync(PathOf(last.GetProperty("url").GetString()!)));

        // the same file again: the completed task is skipped
        var repeat = Data(await Call(user.Http, "api/upload/CreateTask", new { fileSize = bytes.Length, fileName = "c.txt", contentType = "text/plain", fileHash = hash }));
        Assert.Equal((taskId, true), (repeat.GetProperty("taskId").GetString(), repeat.GetProperty("skip").GetBoolean()));
    }

    [Fact]
    public async Task CompleteTask_with_a_part_missing_is_refused()
    {
        var user = await _api.NewUserAsync();
        // Only part 1, four bytes, is uploaded for an 8-byte file, and completion lists just that
        // part.
        var task = Data(await Call(user.Http, "api/upload/CreateTask", new { fileSize = 8, fileName = "m.bin", contentType = "application/octet-stream", fileHash = Guid.NewGuid().ToString("N") }));
        var taskId = task.GetProperty("taskId").GetString();
        // Posts straight to the local part path without calling CreatePart first.
        Data(await PostFile(user.Http, $"api/upload/local/{taskId}/parts/1", new byte[] { 1, 2, 3, 4 }));
        var parts = new[] { new { partNumber = 1, eTag = "" } };
        Assert.Equal(CodeDefine.CHUNKE_NOT_FOUND.Code, Code(await Call(user.Http, $"api/upload/CompleteTask?taskId={taskId}", parts)));
        // An unknown task id is refused with the same code.
        Assert.Equal(CodeDefine.CHUNKE_NOT_FOUND.Code, Code(await Call(user.Http, $"api/upload/CompleteTask?taskId={Guid.NewGuid()}", parts)));
    }
}
