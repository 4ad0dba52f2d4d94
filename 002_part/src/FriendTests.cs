/*
 * Exercises friend requests, friendships and conversations end to end. Each test makes fresh
 * users. MakeFriendsAsync runs request and accept and waits until both friend lists show the pair,
 * and hub clients from ConnectAsync collect pushes into a list. Effects that can land after the
 * HTTP reply, such as pushes, friend rows and conversations, are read through WaitFor polling
 * instead of a single call.
 */
using System.Text.Json;
using IM_API.Tools;
using Xunit;
using static ApiFactory;

/// <summary>Friend requests through the bus and the hub, friends and conversations.</summary>
[Collection("api")]
public class FriendTests
{
    private readonly ApiFactory _api;
    public FriendTests(ApiFactory api) => _api = api;

    /// <summary>
    /// First page of at most 50 friends in ascending order, more than any test here creates.
    /// </summary>
    private static Task<JsonElement> Friends(Account user) => Call(user.Http, "api/Friend/List?page=1&limit=50&desc=false");
    /// <summary>
    /// Lists the caller's conversations; used with WaitFor because they may appear after an accept
    /// returns.
    /// </summary>
    private static Task<JsonElement> Conversations(Account user) => Call(user.Http, "api/Conversation/List");

    [Fact]
    public async Task Request_reaches_the_target_live_and_both_sides_list_it()
    {
        var a = await _api.NewUserAsync("Asker");
        var b = await _api.NewUserAsync("Target");
        var received = new List<JsonElement>();
        // b connects before a sends the request, so the push isn't missed; await using closes the
        // connection when the test ends.
        await using var hub = await _api.ConnectAsync(b.Token, received);

        Data(await Call(a.Http, "api/Friend/Request", new { toUserId = b.Id, remarkName = "B", description = "hello" }));

        // The hub callback adds to received on another thread, so its count is polled until the
        // first push arrives.
        await WaitFor(() => Task.FromResult(received.Count), n => n > 0);
        // The pushed object wraps the request under data, carrying the asker's id and nickname.
        var data = received[0].GetProperty("data");
        Assert.Equal(a.Id, data.GetProperty("requestUser").GetInt32());
        Assert.Equal("Asker", data.GetProperty("nickName").GetString());
        // each side sees the request with the other side's nickname
        var seenByB = Data(await Call(b.Http, "api/Friend/Requests?page=1&limit=20&desc=true"))[0];
        Assert.Equal("Asker", seenByB.GetProperty("nickName").GetString());
        var seenByA = Data(await Call(a.Http, "api/Friend/Requests?page=1&limit=20&desc=true"))[0];
        Assert.Equal("Target", seenByA.GetProperty("nickName").GetString());
        // A new, unhandled request has state 0; after a reject it reads 1, as the reject test
        // shows.
        Assert.Equal(0, seenByA.GetProperty("state").GetInt32());
    }

    [Fact]
    public async Task Accept_makes_a_friend_row_and_a_conversation_each_way()
    {
        var a = await _api.NewUserAsync("Amy");
        var b = await _api.NewUserAsync("Bill");
        var received = new List<JsonElement>();
        // a is the asker here, so its connection catches what is pushed back to it.
        await using var hub = await _api.ConnectAsync(a.Token, received);

        await MakeFriendsAsync(a, b);

        // a has exactly one friend, so row 0 is b.
        var aFriend = Data(await Friends(a))[0];
        Assert.Equal(b.Id, aFriend.GetProperty("friendId").GetInt32());
        // Each side's remark is the one it chose: a's from the request, b's from HandleRequest.
        Assert.Equal("to" + b.Id, aFriend.GetProperty("remarkName").GetString());
        Assert.Equal("Bill", aFriend.GetProperty("userInfo").GetProperty("nickName").GetString());
        Assert.Equal("to" + a.Id, Data(await Friends(b))[0].GetProperty("remarkName").GetString());
        foreach (var (user, other) in new[] { (a, b), (b, a) })
        {
            // Polled until exactly one conversation exists, for each of the two users in turn.
            var conversation = Data(await WaitFor(() => Conversations(user), r => Data(r).GetArrayLength() == 1))[0];
            Assert.Equal(other.Id, conversation.GetProperty("targetId").GetInt32());
            // Both users expect the same key, Private(a.Id, b.Id), whichever of them reads it.
            Assert.Equal(StreamKeyBuilder.Private(a.Id, b.Id), conversation.GetProperty("streamKey").GetString());
        }
        await WaitFor(() => Task.FromResult(received.Count), n => n > 0);
        // The first push a receives has method "Event".
        Assert.Equal("Event", received[0].GetProperty("method").GetString());
    }

    [Fact]
    public async Task Reject_makes_no_friends()
    {
        var a = await _api.NewUserAsync();
        var b = await _api.NewUserAsync();
        var other = await _api.NewUserAsync();
        Data(await Call(a.Http, "api/Friend/Request", new { toUserId = b.Id, remarkName = "B" }));
        var request = Data(await Call(b.Http, "api/Friend/Requests?page=1&limit=20&desc=true"))[0];
        // only the addressee handles the request
        Assert.Equal(CodeDefine.FRIEND_REQUEST_NOT_FOUND.Code, Code(await Call(other.Http, $"api/Friend/HandleRequest?id={request.GetProperty("id").GetInt32()}", new { action = "Accept" })));
        Data(await Call(b.Http, $"api/Friend/HandleRequest?id={request.GetProperty("id").GetInt32()}", new { action = "Reject" }));
        // After the reject, the asker's newest request shows state 1.
        Assert.Equal(1, Data(await Call(a.Http, "api/Friend/Requests?page=1&limit=20&desc=true"))[0].GetProperty("state").GetInt32());
        // A fixed pause lets any delayed work run, since polling can't prove that no row will
        // appear.
        await Task.Delay(1000);
        Assert.Equal(0, Data(await Friends(a)).GetArrayLength());
        Assert.Equal(0, Data(await Friends(b)).GetArrayLength());
    }

    [Fact]
    public async Task Delete_and_Block_take_the_friend_off_the_list()
    {
        var a = await _api.NewUserAsync();
        var b = await _api.NewUserAsync();
        var c = await _api.NewUserAsync();
        await MakeFriendsAsync(a, b);
        await MakeFriendsAsync(c, a);
        // Limit 1 with desc=true yields only the newest friendship, the one with c, made after
        // b's.
        Assert.Equal(c.Id, Data(await Call(a.Http, "api/Friend/List?page=1&limit=1&desc=true"))[0].GetProperty("friendId").GetInt32());

        var rowB = Data(await Friends(a)).EnumerateArray().First(f => f.GetProperty("friendId").GetInt32() == b.Id);
        // another user's relation is neither deleted nor blocked
        Assert.Equal(CodeDefine.FRIEND_RELATION_NOT_FOUND.Code, Code(await Call(c.Http, $"api/Friend/Delete/{rowB.GetProperty("id").GetInt32()}", new { })));
        Assert.Equal(CodeDefine.FRIEND_RELATION_NOT_FOUND.Code, Code(await Call(c.Http, $"api/Friend/Block/{rowB.GetProperty("id").GetInt32()}", new { })));
        // The refused calls left both of a's rows in place.
        Assert.Equal(2, Data(await Friends(a)).GetArrayLength());
        Data(await Call(a.Http, $"api/Friend/Delete/{rowB.GetProperty("id").GetInt32()}", new { }));
        // Single fails unless exactly one row remains after b's removal.
        var rowC = Data(await Friends(a)).EnumerateArray().Single();
        Assert.Equal(c.Id, rowC.GetProperty("friendId").GetInt32());

        Data(await Call(a.Http, $"api/Friend/Block/{rowC.GetProperty("id").GetInt32()}", new { }));
        Assert.Equal(0, Data(await Friends(a)).GetArrayLength());
        // a blocked c: a's own request to c is refused, and so is c's after c deleted a
        Assert.Equal(CodeDefine.FRIEND_REQUEST_REJECTED.Code, Code(await Call(a.Http, "api/Friend/Request", new { toUserId = c.Id, remarkName = "C" })));
        // c's only friend is a, so row 0 is that relation.
        Data(await Call(c.Http, $"api/Friend/Delete/{Data(await Friends(c))[0].GetProperty("id").GetInt32()}", new { }));
        Assert.Equal(CodeDefine.FRIEND_REQUEST_REJECTED.Code, Code(await Call(c.Http, "api/Friend/Request", new { toUserId = a.Id, remarkName = "A" })));
    }

    [Fact]
    public async Task Conversations_are_read_one_by_one_deleted_and_cleared()
    {
        var a = await _api.NewUserAsync();
        var b = await _api.NewUserAsync("Bea");
        var c = await _api.NewUserAsync();
        await MakeFriendsAsync(a, b);
        await MakeFriendsAsync(a, c);
        var list = Data(await WaitFor(() => Conversations(a), r => Data(r).GetArrayLength() == 2));

        var withB = list.EnumerateArray().First(x => x.GetProperty("targetId").GetInt32() == b.Id);
        // The id comes from a's list; Get returns the target's nickname and an unread count of 0,
        // since nothing was sent.
        var one = Data(await Call(a.Http, $"api/Conversation/Get?conversationId={withB.GetProperty("id").GetInt32()}"));
        Assert.Equal("Bea", one.GetProperty("targetName").GetString());
        Assert.Equal(0, one.GetProperty("unreadCount").GetInt32());

        // b deleting by a's conversation id leaves a's two conversations in place.
        Data(await Call(b.Http, $"api/Conversation/Delete?cid={withB.GetProperty("id").GetInt32()}", new { }));
        Assert.Equal(2, Data(await Conversations(a)).GetArrayLength());
        Data(await Call(a.Http, $"api/Conversation/Delete?cid={withB.GetProperty("id").GetInt32()}", new { }));
        Assert.Equal(c.Id, Data(await Conversations(a)).EnumerateArray().Single().GetProperty("targetId").GetInt32());
        // Clear empties only the caller's list; b and c each keep one conversation with a.
        Data(await Call(a.Http, "api/Conversation/Clear", new { }));
        Assert.Equal(0, Data(await Conversations(a)).GetArrayLength());
        Assert.Equal(2, Data(await Conversations(b)).GetArrayLength() + Data(await Conversations(c)).GetArrayLength());
    }

    [Fact]
    public async Task Friend_errors_come_back_as_their_codes()
    {
        var a = await _api.NewUserAsync();
        var b = await _api.NewUserAsync();
        var c = await _api.NewUserAsync();
        // A target id that matches no user gives USER_NOT_FOUND.
        Assert.Equal(CodeDefine.USER_NOT_FOUND.Code, Code(await Call(a.Http, "api/Friend/Request", new { toUserId = -5, remarkName = "x" })));
        Data(await Call(a.Http, "api/Friend/Request", new { toUserId = c.Id, remarkName = "C" }));
        // A second request while the first to c is still pending gives FRIEND_REQUEST_EXISTS.
        Assert.Equal(CodeDefine.FRIEND_REQUEST_EXISTS.Code, Code(await Call(a.Http, "api/Friend/Request", new { toUserId = c.Id, remarkName = "C" })));
        await MakeFriendsAsync(a, b);
        Assert.Equal(CodeDefine.ALREADY_FRIENDS.Code, Code(await Call(a.Http, "api/Friend/Request", new { toUserId = b.Id, remarkName = "B" })));
        // Negative ids match no request or relation, giving the not-found codes.
        Assert.Equal(CodeDefine.FRIEND_REQUEST_NOT_FOUND.Code, Code(await Call(b.Http, "api/Friend/HandleRequest?id=-1", new { action = "Accept" })));
        Assert.Equal(CodeDefine.FRIEND_RELATION_NOT_FOUND.Code, Code(await Call(a.Http, "api/Friend/Delete/-1", new { })));
        // Leaving out remarkName fails validation before any friendship check, even though a and b
        // are already friends.
        var missingRemark = await Call(a.Http, "api/Friend/Request", new { toUserId = b.Id });
        Assert.Equal(CodeDefine.PARAMETER_ERROR.Code, Code(missingRemark));
    }
}
