/*
 * Integration tests that drive the messaging API through HTTP calls and a SignalR hub, then check
 * the results in the database, in Redis and in the pushes each client collects. Each test makes
 * fresh users and, where needed, friends them before sending. Anything checked after a send
 * returns is polled with WaitFor, which repeats a read until its condition holds. Three helpers
 * supply what the tests compare: a stream's stored messages in sequence order, one user's
 * conversation entry for a given target, and the contents of pushed messages. All tests share the
 * ApiFactory fixture through the api collection.
 */
using System.Text.Json;
using IM_API.Models;
using IM_API.Tools;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using StackExchange.Redis;
using Xunit;
using static ApiFactory;

/// <summary>Messages over HTTP and the hub, stored, pushed, paged and read.</summary>
[Collection("api")]
public class MessageTests
{
    private readonly ApiFactory _api;
    public MessageTests(ApiFactory api) => _api = api;

    /// <summary>
    /// Opens its own DI scope so each call gets a fresh context rather than one that has cached
    /// earlier reads. Rows come back ordered by SequenceId, so positional checks such as { 1, 2 }
    /// hold.
    /// </summary>
    private async Task<List<Message>> StoredAsync(string streamKey)
    {
        using var scope = _api.Services.CreateScope();
        return await scope.ServiceProvider.GetRequiredService<ImContext>().Messages
            .Where(m => m.StreamKey == streamKey).OrderBy(m => m.SequenceId).ToListAsync();
    }

    /// <summary>
    /// Loads the whole conversation list for the user and picks the entry whose targetId matches;
    /// First throws when no entry matches.
    /// </summary>
    private static async Task<JsonElement> ConversationWith(Account user, int targetId) =>
        Data(await Call(user.Http, "api/Conversation/List")).EnumerateArray().First(c => c.GetProperty("targetId").GetInt32() == targetId);

    /// <summary>
    /// Locks the same list object that the hub connection fills. Only pushes whose data is an
    /// object carrying a sequenceId count as messages, so other pushes in the same list are left
    /// out of the count.
    /// </summary>
    private static List<string?> Contents(List<JsonElement> received)
    {
        lock (received) return received.Where(m => m.GetProperty("data").ValueKind == JsonValueKind.Object
            && m.GetProperty("data").TryGetProperty("sequenceId", out _))
            .Select(m => m.GetProperty("data").GetProperty("content").GetString()).ToList();
    }

    [Fact]
    public async Task Private_message_over_http_is_stored_counted_and_pushed_to_both()
    {
        var a = await _api.NewUserAsync("Sam");
        var b = await _api.NewUserAsync();
        // both are online before they become friends: the friendship adds their connections to the stream
        var toA = new List<JsonElement>();
        var toB = new List<JsonElement>();
        await using var hubA = await _api.ConnectAsync(a.Token, toA);
        await using var hubB = await _api.ConnectAsync(b.Token, toB);
        // Friendship comes after both connections exist, so the stream already holds both
        // connections when the first message is sent.
        await MakeFriendsAsync(a, b);

        var sent = Data(await Call(a.Http, "api/Message/SendMessage", new { type = 0, chatType = 0, receiverId = b.Id, content = "hi b" }));
        // The first message in a new private stream gets sequence id 1.
        Assert.Equal(1, sent.GetProperty("sequenceId").GetInt64());
        Data(await Call(a.Http, "api/Message/SendMessage", new { type = 0, chatType = 0, receiverId = b.Id, content = "again" }));

        // Both messages must land in the one stream keyed by the pair of ids, with ids 1 and 2 in
        // sending order.
        var stored = await WaitFor(() => StoredAsync(StreamKeyBuilder.Private(a.Id, b.Id)), l => l.Count == 2);
        Assert.Equal(new long[] { 1, 2 }, stored.Select(m => m.SequenceId));
        Assert.All(stored, m => Assert.Equal((a.Id, b.Id), (m.Sender, m.Recipient)));
        await WaitFor(() => Task.FromResult(Contents(toB)), l => l.Count == 2);
        // The sender also receives its own messages, so A's list reaches 2 as well.
        await WaitFor(() => Task.FromResult(Contents(toA)), l => l.Count == 2);
        // senderName is the display name passed to NewUserAsync, not the username.
        Assert.Equal("Sam", toB[^1].GetProperty("data").GetProperty("senderName").GetString());
        // The receiver's conversation counts both messages as unread, and its last message is the
        // most recent one.
        var ofB = await WaitFor(() => ConversationWith(b, a.Id), c => c.GetProperty("unreadCount").GetInt32() == 2);
        Assert.Equal("again", ofB.GetProperty("lastMessage").GetString());
        var ofA = await ConversationWith(a, b.Id);
        // On the sender's side nothing is unread, and the read cursor sits on the last message it
        // sent, sequence 2.
        Assert.Equal(0, ofA.GetProperty("unreadCount").GetInt32());
        Assert.Equal(2, ofA.GetProperty("lastReadSequenceId").GetInt64());

        // the counter has expired from Redis while another sender holds its lock: this send waits and goes on from the stored messages
        var redis = _api.Services.GetRequiredService<IConnectionMultiplexer>().GetDatabase();
        var streamKey = StreamKeyBuilder.Private(a.Id, b.Id);
        // Deleting the counter means the next id cannot come from Redis and must be rebuilt.
        await redis.KeyDeleteAsync(RedisKeys.GetSequenceIdKey(streamKey));
        // The lock key is written under the redlock: prefix with a one-second expiry. The expected
        // id 3 is the stored maximum, 2, plus one.
        await redis.StringSetAsync("redlock:" + RedisKeys.GetSequenceIdLockKey(streamKey), "other", TimeSpan.FromSeconds(1));
        Assert.Equal(3, Data(await Call(a.Http, "api/Message/SendMessage", new { type = 0, chatType = 0, receiverId = b.Id, content = "third" })).GetProperty("sequenceId").GetInt64());
    }

    [Fact]
    public async Task Hub_SendMessage_reaches_the_receiver_and_ClearUnreadCount_reads_it()
    {
        var a = await _api.NewUserAsync();
        var b = await _api.NewUserAsync();
        await MakeFriendsAsync(a, b);
        var toB = new List<JsonElement>();
        await using var hubA = await _api.ConnectAsync(a.Token, new List<JsonElement>());
        await using var hubB = await _api.ConnectAsync(b.Token, toB);

        // The hub returns the same envelope as HTTP, where code 0 means success.
        var result = await hubA.InvokeAsync<JsonElement>("SendMessage", new { type = 0, chatType = 0, receiverId = b.Id, content = "via hub" });
        Assert.Equal(0, result.GetProperty("code").GetInt32());
        Assert.Equal(1, result.GetProperty("data").GetProperty("sequenceId").GetInt64());
        Assert.Equal("via hub", (await WaitFor(() => Task.FromResult(Contents(toB)), l => l.Count == 1))[0]);

        var conversation = await WaitFor(() => ConversationWith(b, a.Id), c => c.GetProperty("unreadCount").GetInt32() == 1);
        // ClearUnreadCount takes the conversation's id, not the other user's id.
        var cleared = await hubB.InvokeAsync<JsonElement>("ClearUnreadCount", conversation.GetProperty("id").GetInt32());
        Assert.Equal(0, cleared.GetProperty("code").GetInt32());
        var read = await ConversationWith(b, a.Id);
        Assert.Equal(0, read.GetProperty("unreadCount").GetInt32());
        // Clearing moves the read cursor up to the latest sequence, 1.
        Assert.Equal(1, read.GetProperty("lastReadSequenceId").GetInt64());
    }

    [Fact]
    public async Task GetMessageList_pages_by_cursor_and_direction_with_sender_names()
    {
        var a = await _api.NewUserAsync();
        var b = await _api.NewUserAsync();
        await MakeFriendsAsync(a, b);
        // Five sends give sequence ids 1 to 5 with contents m1 to m5.
        for (var i = 1; i <= 5; i++)
            Data(await Call(a.Http, "api/Message/SendMessage", new { type = 0, chatType = 0, receiverId = b.Id, content = "m" + i }));
        await WaitFor(() => StoredAsync(StreamKeyBuilder.Private(a.Id, b.Id)), l => l.Count == 5);
        var cid = (await ConversationWith(b, a.Id)).GetProperty("id").GetInt32();

        // Reads one page as B and returns only its sequence ids, in the order the server sends
        // them.
        async Task<long[]> Page(string query) => Data(await Call(b.Http, $"api/Message/GetMessageList?conversationId={cid}&{query}"))
            .EnumerateArray().Select(m => m.GetProperty("sequenceId").GetInt64()).ToArray();
        // With no cursor the newest two come back, in ascending order: { 4, 5 }.
        Assert.Equal(new long[] { 4, 5 }, await Page("limit=2"));
        // Direction 1 pages older than the cursor and leaves the cursor out: cursor 4 with limit 2
        // gives { 2, 3 }.
        Assert.Equal(new long[] { 2, 3 }, await Page("cursor=4&direction=1&limit=2"));
        // Direction 0 pages newer than the cursor, again without it: cursor 2 gives { 3, 4 }.
        Assert.Equal(new long[] { 3, 4 }, await Page("cursor=2&direction=0&limit=2"));
        // Limit 1 with no cursor gives only the newest message, m5, with the sender's username as
        // senderName.
        var first = Data(await Call(b.Http, $"api/Message/GetMessageList?conversationId={cid}&limit=1"))[0];
        Assert.Equal(a.Username, first.GetProperty("senderName").GetString());
        Assert.Equal("m5", first.GetProperty("content").GetString());
        // another user's conversation id gives nothing
        Assert.Equal(0, Data(await Call(a.Http, $"api/Message/GetMessageList?conversationId={cid}")).GetArrayLength());
    }

    [Fact]
    public async Task File_message_carries_the_files_absolute_url()
    {
        var a = await _api.NewUserAsync();
        var b = await _api.NewUserAsync();
        await MakeFriendsAsync(a, b);
        // Three bytes are uploaded through the single-request path under a fresh random hash.
        var form = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1, 2, 3 }), "file", "a.bin" } };
        var upload = JsonDocument.Parse(await (await a.Http.PostAsync($"api/upload/upload/{Guid.NewGuid():N}", form)).Content.ReadAsStringAsync()).RootElement;
        var fileId = Data(upload).GetProperty("id").GetString();

        // Type 4 content is a JSON object holding the fileId; the doubled braces are escapes in
        // the interpolated string. The response replaces it with file details: size, provider and
        // url.
        var sent = Data(await Call(a.Http, "api/Message/SendMessage", new { type = 4, chatType = 0, receiverId = b.Id, content = $"{{\"fileId\":\"{fileId}\"}}" }));
        var content = JsonDocument.Parse(sent.GetProperty("content").GetString()!).RootElement;
        Assert.Equal(3, content.GetProperty("size").GetInt64());
        Assert.Equal("Local", content.GetProperty("provider").GetString());
        var url = content.GetProperty("url").GetString()!;
        Assert.StartsWith("http", url);
        // The absolute url is fetched with a plain client and must return the uploaded bytes.
        Assert.Equal(new byte[] { 1, 2, 3 }, await _api.CreateClient().GetByteArrayAsync(url));
    }

    [Fact]
    public async Task Hub_connection_is_stored_in_Redis_and_one_without_token_is_refused()
    {
        var a = await _api.NewUserAsync();
        await using var hub = await _api.ConnectAsync(a.Token, new List<JsonElement>());
        var redis = _api.Services.GetRequiredService<IConnectionMultiplexer>().GetDatabase();
        // The user's connection set in Redis must hold exactly one id for the single hub
        // connection.
        await WaitFor(() => redis.SetMembersAsync(RedisKeys.GetConnectionIdKey(a.Id.ToString())), ids => ids.Length == 1);

        // without a token the server aborts the connection as soon as it is made
        try
        {
            await using var anonymous = await _api.ConnectAsync(null, new List<JsonElement>());
            await WaitFor(() => Task.FromResult(anonymous.State), state => state == HubConnectionState.Disconnected);
        }
        catch (Exception e) when (e is not Xunit.Sdk.XunitException)
        {
            // aborted during the handshake
        }
    }

    [Fact]
    public async Task Message_errors_come_back_as_their_codes()
    {
        var a = await _api.NewUserAsync();
        var b = await _api.NewUserAsync();
        var stranger = await _api.NewUserAsync();
        await MakeFriendsAsync(a, b);
        // The stranger has no friendship with A, so a private send is refused.
        Assert.Equal(CodeDefine.FRIEND_RELATION_NOT_FOUND.Code, Code(await Call(stranger.Http, "api/Message/SendMessage", new { type = 0, chatType = 0, receiverId = a.Id, content = "x" })));
        Assert.Equal(CodeDefine.GROUP_NOT_FOUND.Code, Code(await Call(a.Http, "api/Message/SendMessage", new { type = 0, chatType = 1, receiverId = -1, content = "x" })));
        // B creates the group with no other members, so A is not in it.
        var group = Data(await Call(b.Http, "api/Group/CreateGroup", new { name = "g", avatar = "a", userIDs = new int[0] }));
        Assert.Equal(CodeDefine.NO_GROUP_PERMISSION.Code, Code(await Call(a.Http, "api/Message/SendMessage", new { type = 0, chatType = 1, receiverId = group.GetProperty("id").GetInt32(), content = "x" })));
        // A well-formed fileId that matches no upload gives FILE_NOT_FOUND.
        Assert.Equal(CodeDefine.FILE_NOT_FOUND.Code, Code(await Call(a.Http, "api/Message/SendMessage", new { type = 1, chatType = 0, receiverId = b.Id, content = $"{{\"fileId\":\"{Guid.NewGuid()}\"}}" })));
        // Type 1 content without a fileId gives PARAMETER_ERROR instead of a lookup error.
        Assert.Equal(CodeDefine.PARAMETER_ERROR.Code, Code(await Call(a.Http, "api/Message/SendMessage", new { type = 1, chatType = 0, receiverId = b.Id, content = "{\"name\":\"no file\"}" })));
    }
}
