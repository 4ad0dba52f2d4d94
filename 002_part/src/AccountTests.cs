/*
 * Drives account behaviour end to end through the shared ApiFactory host. Each test creates fresh
 * users and calls the auth and user endpoints over HTTP with Call. It unwraps the response
 * envelope with Data, which asserts code 0, or reads the error with Code. Usernames carry random
 * GUID fragments, so tests sharing one collection and database keep distinct accounts.
 */
using IM_API.Tools;
using Xunit;
using static ApiFactory;

/// <summary>Register, login, refresh and the user endpoints on the real program.</summary>
[Collection("api")]
public class AccountTests
{
    /// <summary>
    /// Injected by xUnit from the "api" collection, so every test class in it talks to the same
    /// running host and database.
    /// </summary>
    private readonly ApiFactory _api;
    public AccountTests(ApiFactory api) => _api = api;

    [Fact]
    public async Task Register_returns_the_new_user()
    {
        // Registration is anonymous, so a plain client with no token is enough.
        var data = Data(await Call(_api.CreateClient(), "api/Auth/Register", new { username = "r" + Guid.NewGuid().ToString("N")[..10], password = "pw", nickName = "Reg" }));
        Assert.True(data.GetProperty("id").GetInt32() > 0);
        Assert.Equal("Reg", data.GetProperty("nickName").GetString());
    }

    [Fact]
    public async Task Login_returns_user_and_tokens_that_open_Me()
    {
        var user = await _api.NewUserAsync("Lee");
        var login = Data(await Call(_api.CreateClient(), "api/Auth/Login", new { username = user.Username, password = "pw" }));
        Assert.Equal(user.Id, login.GetProperty("userInfo").GetProperty("id").GetInt32());
        Assert.False(string.IsNullOrEmpty(login.GetProperty("refreshToken").GetString()));
        // The expiry is compared with DateTime.Now, so it must already lie in the future right
        // after login.
        Assert.True(login.GetProperty("expireAt").GetDateTime() > DateTime.Now);
        // user.Http already carries the bearer token from NewUserAsync, so Me answers without this
        // login's token.
        var me = Data(await Call(user.Http, "api/User/Me"));
        Assert.Equal(user.Username, me.GetProperty("username").GetString());
    }

    [Fact]
    public async Task Refresh_gives_a_new_access_token()
    {
        var user = await _api.NewUserAsync();
        var login = Data(await Call(_api.CreateClient(), "api/Auth/Login", new { username = user.Username, password = "pw" }));
        var refresh = login.GetProperty("refreshToken").GetString();
        var data = Data(await Call(_api.CreateClient(), "api/Auth/Refresh", new { refreshToken = refresh }));
        Assert.Equal(user.Id, data.GetProperty("userInfo").GetProperty("id").GetInt32());
        // Refresh returns the same refresh token it was given; only the access token is new.
        Assert.Equal(refresh, data.GetProperty("refreshToken").GetString());
        var http = _api.CreateClient();
        // A fresh client holding only the refreshed token shows that this token authenticates by
        // itself.
        http.DefaultRequestHeaders.Authorization = new("Bearer", data.GetProperty("token").GetString());
        Assert.Equal(user.Id, Data(await Call(http, "api/User/Me")).GetProperty("id").GetInt32());
    }

    [Fact]
    public async Task Users_are_read_by_id_name_and_list()
    {
        var a = await _api.NewUserAsync("Ann");
        var b = await _api.NewUserAsync("Ben");
        Assert.Equal("Ben", Data(await Call(a.Http, $"api/User/Find?userId={b.Id}")).GetProperty("nickName").GetString());
        Assert.Equal(b.Id, Data(await Call(a.Http, $"api/User/FindByUsername?username={b.Username}")).GetProperty("id").GetInt32());
        // a is cached by now (Me), b is not: the list mixes the cache and the database
        await Call(a.Http, "api/User/Me");
        // GetUserList takes a bare JSON array of ids as the body; both id lists are sorted because
        // the test doesn't rely on the reply's order.
        var list = Data(await Call(a.Http, "api/User/GetUserList", new[] { a.Id, b.Id }));
        Assert.Equal(new[] { a.Id, b.Id }.OrderBy(x => x), list.EnumerateArray().Select(u => u.GetProperty("id").GetInt32()).OrderBy(x => x));
    }

    [Fact]
    public async Task Profile_update_shows_in_Me()
    {
        var user = await _api.NewUserAsync("Old");
        // Me is read before the update, so the later Me proves the change replaced an earlier read
        // rather than being the first one.
        await Call(user.Http, "api/User/Me");
        Data(await Call(user.Http, "api/User/Profile", new { nickName = "New", avatar = "http://img/a.png" }));
        var me = Data(await Call(user.Http, "api/User/Me"));
        Assert.Equal("New", me.GetProperty("nickName").GetString());
        Assert.Equal("http://img/a.png", me.GetProperty("avatar").GetString());
        // a field left out stays as it was
        Data(await Call(user.Http, "api/User/Profile", new { avatar = "http://img/b.png" }));
        Assert.Equal("New", Data(await Call(user.Http, "api/User/Me")).GetProperty("nickName").GetString());
    }

    [Fact]
    public async Task ResetPassword_changes_which_password_signs_in()
    {
        var user = await _api.NewUserAsync();
        Data(await Call(user.Http, "api/User/ResetPassword", new { oldPassword = "pw", password = "pw2" }));
        var anonymous = _api.CreateClient();
        // On the same anonymous client, the old password now fails with PASSWORD_ERROR and the new
        // one signs in.
        Assert.Equal(CodeDefine.PASSWORD_ERROR.Code, Code(await Call(anonymous, "api/Auth/Login", new { username = user.Username, password = "pw" })));
        Data(await Call(anonymous, "api/Auth/Login", new { username = user.Username, password = "pw2" }));
    }

    [Fact]
    public async Task SetOnlineStatus_shows_in_Me()
    {
        var user = await _api.NewUserAsync();
        await Call(user.Http, "api/User/Me");
        Data(await Call(user.Http, "api/User/SetOnlineStatus", new { onlineStatus = 1 }));
        // The status comes back under onlineStatusEnum as the number sent.
        Assert.Equal(1, Data(await Call(user.Http, "api/User/Me")).GetProperty("onlineStatusEnum").GetInt32());
    }

    [Fact]
    public async Task Account_errors_come_back_as_their_codes()
    {
        var user = await _api.NewUserAsync();
        var anonymous = _api.CreateClient();
        var taken = await Call(anonymous, "api/Auth/Register", new { username = user.Username, password = "x", nickName = "x" });
        Assert.Equal(CodeDefine.USER_EXISTS.Code, Code(taken));
        var empty = await Call(anonymous, "api/Auth/Register", new { username = "", password = "x", nickName = "x" });
        Assert.Equal(CodeDefine.PARAMETER_ERROR.Code, Code(empty));
        // An empty username fails validation with PARAMETER_ERROR and this fixed message.
        Assert.Equal("用户名不能为空", empty.GetProperty("message").GetString());
        Assert.Equal(CodeDefine.USER_NOT_FOUND.Code, Code(await Call(anonymous, "api/Auth/Login", new { username = "nobody" + user.Id, password = "x" })));
        Assert.Equal(CodeDefine.USER_NOT_FOUND.Code, Code(await Call(user.Http, "api/User/Find?userId=-1")));
        Assert.Equal(CodeDefine.PASSWORD_ERROR.Code, Code(await Call(user.Http, "api/User/ResetPassword", new { oldPassword = "bad", password = "y" })));

        // Posted directly instead of through Call because the HTTP status matters: an unknown
        // refresh token yields 401 with AUTH_FAILED in the body.
        var refresh = await anonymous.PostAsync("api/Auth/Refresh", System.Net.Http.Json.JsonContent.Create(new { refreshToken = "unknown" }));
        Assert.Equal(System.Net.HttpStatusCode.Unauthorized, refresh.StatusCode);
        // Matched as raw text, so it depends on the serialiser writing "code": with no space
        // before the number.
        Assert.Contains($"\"code\":{CodeDefine.AUTH_FAILED.Code}", await refresh.Content.ReadAsStringAsync());
        // With no bearer token, Me is refused at the HTTP level with 401.
        Assert.Equal(System.Net.HttpStatusCode.Unauthorized, (await anonymous.GetAsync("api/User/Me")).StatusCode);
    }
}
