/*
 * Tests groups end to end: creation with invites, invite answers, join requests raised when a
 * normal member invites, membership, group messages over the hub and group updates. Helpers wrap
 * the group endpoints. Membership, conversations and pushes can land after the HTTP reply, so they
 * are read through WaitFor. GroupRequestState and GroupMemberRole values are sent and compared as
 * ints.
 */
using System.Text.Json;
using Microsoft.AspNetCore.SignalR.Client;
using IM_API.Models;
using IM_API.Tools;
using Xunit;
using static ApiFactory;

/// <summary>Groups, invites, join requests, members and group messages.</summary>
[Collection("api")]
public class GroupTests
{
    private readonly ApiFactory _api;
    public GroupTests(ApiFactory api) => _api = api;

    /// <summary>
    /// Creates a group named grp with a fixed avatar, inviting the given users, and returns its id;
    /// with no users, userIDs is an empty array.
    /// </summary>
    private static async Task<int> CreateGroupAsync(Account master, params Account[] invited) =>
        Data(await Call(master.Http, "api/Group/CreateGroup", new { name = "grp", avatar = "http://img/g.png", userIDs = invited.Select(u => u.Id) }))
            .GetProperty("id").GetInt32();

    /// <summary>
    /// Reads all members of the group as the given user sees them.
    /// </summary>
    private static async Task<JsonElement[]> MembersAsync(Account user, int groupId) =>
        Data(await Call(user.Http, $"api/Group/GetGroupMembers?groupId={groupId}")).EnumerateArray().ToArray();

    /// <summary>
    /// Polls until the member count equals count exactly, since joins can land after the answering
    /// call returns.
    /// </summary>
    private static Task<JsonElement[]> WaitForMembers(Account user, int groupId, int count) =>
        WaitFor(() => MembersAsync(user, groupId), m => m.Length == count);

    /// <summary>
    /// Notifications hold both invites and join requests; this takes the first for the group and
    /// user, and First fails the test if there is none.
    /// </summary>
    private static async Task<JsonElement> NotificationAsync(Account user, int groupId, int userId) =>
        Data(await Call(user.Http, "api/Group/GetGroupNotification")).EnumerateArray()
            .First(n => n.GetProperty("groupId").GetInt32() == groupId && n.GetProperty("userId").GetInt32() == userId);

    /// <summary>
    /// Finds the user's own invite for the group that is still in TargetPending and answers it with
    /// action as an int; the raw envelope is returned so callers choose Data or Code.
    /// </summary>
    private static async Task<JsonElement> HandleInviteAsync(Account user, int groupId, GroupRequestState action)
    {
        var invite = Data(await Call(user.Http, "api/Group/GetGroupNotification")).EnumerateArray().First(n => n.GetProperty("groupId").GetInt32() == groupId
            && n.GetProperty("userId").GetInt32() == user.Id && n.GetProperty("state").GetInt32() == (int)GroupRequestState.TargetPending);
        return await Call(user.Http, "api/Group/HandleGroupInvite", new { inviteId = invite.GetProperty("id").GetInt32(), action = (int)action });
    }

    [Fact]
    public async Task Create_makes_the_creator_master_with_the_conversation_and_invites_friends()
    {
        var a = await _api.NewUserAsync("Master");
        var b = await _api.NewUserAsync();
        await MakeFriendsAsync(a, b);
        var toB = new List<JsonElement>();
        await using var hub = await _api.ConnectAsync(b.Token, toB);

        var groupId = await CreateGroupAsync(a, b);

        // Right after creation only the master is a member; invited users stay pending until they
        // answer.
        var master = (await WaitForMembers(a, groupId, 1))[0];
        Assert.Equal((a.Id, (int)GroupMemberRole.Master, "Master"), (master.GetProperty("userId").GetInt32(), master.GetProperty("role").GetInt32(), master.GetProperty("nickName").GetString()));
        // a ends up with two conversations: the private one with b and the group's.
        var conversation = await WaitFor(() => Call(a.Http, "api/Conversation/List"), r => Data(r).GetArrayLength() == 2);
        Assert.Contains(Data(conversation).EnumerateArray(), c => c.GetProperty("streamKey").GetString() == StreamKeyBuilder.Group(groupId));
        // b's invite starts in TargetPending.
        Assert.Equal((int)GroupRequestState.TargetPending, (await NotificationAsync(b, groupId, b.Id)).GetProperty("state").GetInt32());
        await WaitFor(() => Task.FromResult(toB.Count), n => n > 0);
        // The push to b carries the new group's id under data.
        Assert.Equal(groupId, toB[0].GetProperty("data").GetProperty("groupId").GetInt32());
    }

    [Fact]
    public async Task Invite_reaches_the_invited_friend_live()
    {
        var a = await _api.NewUserAsync();
        var b = await _api.NewUserAsync();
        var stranger = await _api.NewUserAsync();
        await MakeFriendsAsync(a, b);
        // Created with nobody invited, so the only pushes come from InviteUser below.
        var groupId = await CreateGroupAsync(a);
        var toB = new List<JsonElement>();
        var toStranger = new List<JsonElement>();
        await using var hubB = await _api.ConnectAsync(b.Token, toB);
        await using var hubS = await _api.ConnectAsync(stranger.Token, toStranger);

        // b is a friend and stranger is not.
        Data(await Call(a.Http, "api/Group/InviteUser", new { groupId, ids = new[] { b.Id, stranger.Id } }));

        await WaitFor(() => Task.FromResult(toB.Count), n => n > 0);
        Assert.Equal(a.Id, toB[0].GetProperty("data").GetProperty("userId").GetInt32());
        Assert.Equal(a.Id, (await NotificationAsync(b, groupId, b.Id)).GetProperty("inviteUserId").GetInt32());
        // only friends are invited
        Assert.Empty(Data(await Call(stranger.Http, "api/Group/GetGroupNotification")).EnumerateArray());
        // Fixed pause before asserting the stranger got nothing, since polling can't show an
        // absence.
        await Task.Delay(500);
        Assert.Empty(toStranger);
    }

    [Fact]
    public async Task Accepted_invite_of_the_master_makes_a_member_and_a_declined_one_does_not()
    {
        var a = await _api.NewUserAsync();
        var b = await _api.NewUserAsync("Joiner");
        var c = await _api.NewUserAsync();
        await MakeFriendsAsync(a, b);
        await MakeFriendsAsync(a, c);
        var groupId = await CreateGroupAsync(a, b, c);
        // A second group gives b another pending invite, checked at the end as untouched.
        var otherGroupId = await CreateGroupAsync(a, b);
        // Waits for the master's own membership before anyone answers.
        await WaitForMembers(a, groupId, 1);

        Data(await HandleInviteAsync(b, groupId, GroupRequestState.Passed));
        // c declines; the one-second pause below checks that this adds no member.
        Data(await HandleInviteAsync(c, groupId, GroupRequestState.TargetDeclined));

        var joined = (await WaitForMembers(a, groupId, 2)).Single(m => m.GetProperty("userId").GetInt32() == b.Id);
        // The joiner gets the Normal role and its own nickname.
        Assert.Equal((int)GroupMemberRole.Normal, joined.GetProperty("role").GetInt32());
        Assert.Equal("Joiner", joined.GetProperty("nickName").GetString());
        await WaitFor(() => Call(b.Http, "api/Conversation/List"),
            r => Data(r).EnumerateArray().Any(x => x.GetProperty("streamKey").GetString() == StreamKeyBuilder.Group(groupId)));
        await Task.Delay(1000);
        Assert.Equal(2, (await MembersAsync(a, groupId)).Length);
        Assert.Equal((int)GroupRequestState.TargetDeclined, (await NotificationAsync(c, groupId, c.Id)).GetProperty("state").GetInt32());
        // b's invite to the other group is untouched
        Assert.Equal((int)GroupRequestState.TargetPending, (await NotificationAsync(b, otherGroupId, b.Id)).GetProperty("state").GetInt32());
    }

    [Fact]
    public async Task Invite_of_a_normal_member_waits_for_the_master_to_pass_the_request()
    {
        var a = await _api.NewUserAsync();
        var b = await _api.NewUserAsync();
        var d = await _api.NewUserAsync();
        await MakeFriendsAsync(a, b);
        await MakeFriendsAsync(b, d);
        var groupId = await CreateGroupAsync(a, b);
        // b accepts, becoming a normal member able to invite.
        Data(await HandleInviteAsync(b, groupId, GroupRequestState.Passed));
        await WaitForMembers(a, groupId, 2);

        // Each round: b invites its friend d, d accepts, then a polls its notifications for d's
        // Pending row with a null inviteUserId, which is returned.
        async Task<JsonElement> PendingRequestOfD()
        {
            Data(await Call(b.Http, "api/Group/InviteUser", new { groupId, ids = new[] { d.Id } }));
            Data(await HandleInviteAsync(d, groupId, GroupRequestState.Passed));
            // the master sees d's request pending (the invite row is the other one, with an inviter)
            return await WaitFor(async () => Data(await Call(a.Http, "api/Group/GetGroupNotification")).EnumerateArray()
                    .FirstOrDefault(n => n.GetProperty("userId").GetInt32() == d.Id && n.GetProperty("inviteUserId").ValueKind == JsonValueKind.Null
                        && n.GetProperty("state").GetInt32() == (int)GroupRequestState.Pending),
                n => n.ValueKind == JsonValueKind.Object);
        }
        // a declined request does not stop a later one
        Data(await Call(a.Http, "api/Group/HandleGroupRequest", new { requestId = (await PendingRequestOfD()).GetProperty("id").GetInt32(), action = 1 }));
        // A second round, after the first was answered with action 1, produces a new pending
        // request.
        var request = await PendingRequestOfD();
        // The declined round added nobody.
        Assert.Equal(2, (await MembersAsync(a, groupId)).Length);

        // b is not master, so answering the request gives NO_GROUP_PERMISSION.
        Assert.Equal(CodeDefine.NO_GROUP_PERMISSION.Code, Code(await Call(b.Http, "api/Group/HandleGroupRequest", new { requestId = request.GetProperty("id").GetInt32(), action = 2 })));
        Data(await Call(a.Http, "api/Group/HandleGroupRequest", new { requestId = request.GetProperty("id").GetInt32(), action = 2 }));
        // Action 2 from the master makes d the third member.
        await WaitForMembers(a, groupId, 3);
    }

    [Fact]
    public async Task Group_message_reaches_members_live_and_updates_the_group()
    {
        var a = await _api.NewUserAsync("Speaker");
        var b = await _api.NewUserAsync();
        await MakeFriendsAsync(a, b);
        var groupId = await CreateGroupAsync(a, b);
        Data(await HandleInviteAsync(b, groupId, GroupRequestState.Passed));
        await WaitForMembers(a, groupId, 2);
        // Waits until b has both conversations, so the group one exists before the message.
        await WaitFor(() => Call(b.Http, "api/Conversation/List"), r => Data(r).GetArrayLength() == 2);
        var toB = new List<JsonElement>();
        // b connects before the send so the live push can't be missed.
        await using var hubB = await _api.ConnectAsync(b.Token, toB);
        await using var hubA = await _api.ConnectAsync(a.Token, new List<JsonElement>());

        // chatType 1 with receiverId set to the group id sends to the group; the hub's return
        // value wraps the saved message under data.
        var result = await hubA.InvokeAsync<JsonElement>("SendMessage", new { type = 0, chatType = 1, receiverId = groupId, content = "hello group" });
        // The first message in a new group gets sequence number 1.
        Assert.Equal(1, result.GetProperty("data").GetProperty("sequenceId").GetInt64());

        // b's pushes also include other events, so the message is found as the one whose data has
        // a sequenceId; ToList copies the list for each check.
        var pushed = await WaitFor(() => Task.FromResult(toB.ToList()), l => l.Any(m => m.GetProperty("data").TryGetProperty("sequenceId", out _)));
        var message = pushed.First(m => m.GetProperty("data").TryGetProperty("sequenceId", out _)).GetProperty("data");
        Assert.Equal(("hello group", groupId), (message.GetProperty("content").GetString(), message.GetProperty("groupId").GetInt32()));
        // Polls b's group conversation (chatType 1) until its last sequence id reaches 1.
        var conversation = await WaitFor(async () => Data(await Call(b.Http, "api/Conversation/List")).EnumerateArray()
            .First(c => c.GetProperty("targetId").GetInt32() == groupId && c.GetProperty("chatType").GetInt32() == 1), c => c.GetProperty("lastSequenceId").GetInt64() == 1);
        Assert.Equal("hello group", conversation.GetProperty("lastMessage").GetString());
        // b has not read the message, so the unread count is 1.
        Assert.Equal(1, conversation.GetProperty("unreadCount").GetInt32());
    }

    [Fact]
    public async Task Groups_are_read_and_updated_by_the_master_only()
    {
        var a = await _api.NewUserAsync();
        var b = await _api.NewUserAsync();
        await MakeFriendsAsync(a, b);
        var groupId = await CreateGroupAsync(a, b);
        Data(await HandleInviteAsync(b, groupId, GroupRequestState.Passed));
        await WaitForMembers(a, groupId, 2);

        // b, a member, sees only this one group.
        var groups = Data(await Call(b.Http, "api/Group/GetGroups"));
        Assert.Equal(groupId, groups.EnumerateArray().Single().GetProperty("id").GetInt32());
        Assert.Equal(a.Id, groups[0].GetProperty("groupMaster").GetInt32());
        Assert.Equal((int)GroupStatus.Normal, groups[0].GetProperty("status").GetInt32());
        // groupName maps to name and description to announcement; the avatar, not sent, keeps its
        // creation value.
        var updated = Data(await Call(a.Http, $"api/Group/UpdateGroup?groupId={groupId}", new { groupName = "renamed", description = "notice" }));
        Assert.Equal(("renamed", "notice", "http://img/g.png"), (updated.GetProperty("name").GetString(), updated.GetProperty("announcement").GetString(), updated.GetProperty("avatar").GetString()));
        Assert.Equal("renamed", Data(await Call(b.Http, $"api/Group/GetGroupInfo?groupId={groupId}")).GetProperty("name").GetString());
        // b is not master, so the update is refused.
        Assert.Equal(CodeDefine.NO_GROUP_PERMISSION.Code, Code(await Call(b.Http, $"api/Group/UpdateGroup?groupId={groupId}", new { groupName = "mine" })));
    }

    [Fact]
    public async Task Group_errors_come_back_as_their_codes()
    {
        var a = await _api.NewUserAsync();
        // A negative group id gives GROUP_NOT_FOUND for reading, inviting and updating alike.
        Assert.Equal(CodeDefine.GROUP_NOT_FOUND.Code, Code(await Call(a.Http, "api/Group/GetGroupInfo?groupId=-1")));
        Assert.Equal(CodeDefine.GROUP_NOT_FOUND.Code, Code(await Call(a.Http, "api/Group/InviteUser", new { groupId = -1, ids = new[] { 1 } })));
        Assert.Equal(CodeDefine.GROUP_NOT_FOUND.Code, Code(await Call(a.Http, "api/Group/UpdateGroup?groupId=-1", new { groupName = "x" })));
        // An unknown invite or request id reports INVALID_ACTION rather than a not-found code.
        Assert.Equal(CodeDefine.INVALID_ACTION.Code, Code(await Call(a.Http, "api/Group/HandleGroupInvite", new { inviteId = -1, action = 2 })));
        Assert.Equal(CodeDefine.INVALID_ACTION.Code, Code(await Call(a.Http, "api/Group/HandleGroupRequest", new { requestId = -1, action = 2 })));
        // An empty name fails validation with PARAMETER_ERROR.
        Assert.Equal(CodeDefine.PARAMETER_ERROR.Code, Code(await Call(a.Http, "api/Group/CreateGroup", new { name = "", avatar = "x" })));
    }
}
