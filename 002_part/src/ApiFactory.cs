using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;

/// <summary>
/// The real program (Program.cs) over the MariaDB, Redis and RabbitMQ that services.sh starts.
/// </summary>
public class ApiFactory : WebApplicationFactory<Program>
{
    // a small chunk size, so that a chunked upload takes several parts
    protected override void ConfigureWebHost(Microsoft.AspNetCore.Hosting.IWebHostBuilder builder) =>
        builder.UseSetting("FileUploadOptions:ChunkSize", "4");

    public record Account(int Id, string Username, string Password, string Token, HttpClient Http);

    /// <summary>Registers a new user with a unique name and signs it in.</summary>
    public async Task<Account> NewUserAsync(string nickName = "tester")
    {
        var username = "u" + Guid.NewGuid().ToString("N")[..12];
        var anonymous = CreateClient();
        await Call(anonymous, "api/Auth/Register", new { username, password = "pw", nickName });
        var login = await Call(anonymous, "api/Auth/Login", new { username, password = "pw" });
        var token = login.GetProperty("data").GetProperty("token").GetString()!;
        var http = CreateClient();
        http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return new Account(login.GetProperty("data").GetProperty("userInfo").GetProperty("id").GetInt32(), username, "pw", token, http);
    }

    /// <summary>a asks b, b accepts; returns when both friend rows exist (the consumers ran).</summary>
    public static async Task MakeFriendsAsync(Account a, Account b)
    {
        Data(await Call(a.Http, "api/Friend/Request", new { toUserId = b.Id, remarkName = "to" + b.Id, description = "hi" }));
        var requestId = Data(await Call(b.Http, "api/Friend/Requests?page=1&limit=50&desc=true")).EnumerateArray()
            .First(r => r.GetProperty("requestUser").GetInt32() == a.Id).GetProperty("id").GetInt32();
        Data(await Call(b.Http, $"api/Friend/HandleRequest?id={requestId}", new { action = "Accept", remarkName = "to" + a.Id }));
        foreach (var (user, other) in new[] { (a, b), (b, a) })
            await WaitFor(() => Call(user.Http, "api/Friend/List?page=1&limit=50&desc=false"),
                r => Data(r).EnumerateArray().Any(f => f.GetProperty("friendId").GetInt32() == other.Id));
    }

    /// <summary>POST with a JSON body (GET when body is null); returns the BaseResponse.</summary>
    public static async Task<JsonElement> Call(HttpClient http, string url, object? body = null)
    {
        var res = body == null ? await http.GetAsync(url) : await http.PostAsJsonAsync(url, body);
        return JsonDocument.Parse(await res.Content.ReadAsStringAsync()).RootElement;
    }

    public static int Code(JsonElement response) => response.GetProperty("code").GetInt32();

    public static JsonElement Data(JsonElement response)
    {
        Assert.Equal(0, Code(response));
        return response.GetProperty("data");
    }

    /// <summary>A hub client with the token as the access_token query value.</summary>
    public async Task<HubConnection> ConnectAsync(string? token, List<JsonElement> received)
    {
        var hub = new HubConnectionBuilder()
            .WithUrl(new Uri(Server.BaseAddress, "chat" + (token == null ? "" : "?access_token=" + token)), o =>
            {
                o.Transports = HttpTransportType.WebSockets;
                o.SkipNegotiation = true;
                o.WebSocketFactory = (context, ct) => new ValueTask<System.Net.WebSockets.WebSocket>(Server.CreateWebSocketClient().ConnectAsync(context.Uri, ct));
            })
            .Build();
        hub.On<JsonElement>("ReceiveMessage", m => { lock (received) received.Add(m); });
        await hub.StartAsync();
        return hub;
    }

    /// <summary>Polls until the condition holds, at most 20 seconds.</summary>
    public static async Task<T> WaitFor<T>(Func<Task<T>> read, Func<T, bool> done)
    {
        var value = await read();
        for (var i = 0; i < 100 && !done(value); i++)
        {
            await Task.Delay(200);
            value = await read();
        }
        Assert.True(done(value), "condition not reached in time: " + value);
        return value;
    }
}

[CollectionDefinition("api")]
public class ApiCollection : ICollectionFixture<ApiFactory>
{
}
