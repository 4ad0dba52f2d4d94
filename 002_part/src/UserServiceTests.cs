/*
 * Exercises UserService lookups and updates against a fresh EF Core in-memory database for each
 * test. Each test seeds a User with an explicit Id, saves, then builds the service on the same
 * context, so results can be checked in the returned value and through Users.Find. The cache
 * service and the Redis connection are bare Moq mocks, so calls on them return default values and
 * reach no cache or server. Each operation gets a success case and at least one failing case,
 * either a missing user or a wrong password, where BaseException is expected.
 */
using System;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Moq;
using Xunit;
using AutoMapper;

using IM_API.Models;
using IM_API.Services;
using IM_API.Dtos.User;
using IM_API.Interface.Services;
using StackExchange.Redis;
using IM_API.Exceptions;

public class UserServiceTests
{
    private ImContext CreateDbContext()
    {
        // A GUID name gives each test its own store, so seeded Ids such as 1 or 3 never collide
        // across tests.
        var options = new DbContextOptionsBuilder<ImContext>()
            .UseInMemoryDatabase(Guid.NewGuid().ToString())
            .Options;
        return new ImContext(options);
    }

    private IMapper CreateMapper()
    {
        var config = new MapperConfiguration(cfg =>
        {
            cfg.CreateMap<User, UserInfoDto>();
            // Copies UpdateUserDto members onto User by matching names; the update test relies on
            // NickName being carried across.
            cfg.CreateMap<UpdateUserDto, User>();
        });
        return config.CreateMapper();
    }

    private UserService CreateService(ImContext context)
    {
        var loggerMock = new Mock<ILogger<UserService>>();
        var mapper = CreateMapper();
        // ICacheService and IConnectionMultiplexer are mocks with no setups, so they return
        // defaults for every call.
        return new UserService(context, loggerMock.Object, mapper, new Mock<ICacheService>().Object, new Mock<IConnectionMultiplexer>().Object);
    }

    [Fact]
    public async Task GetUserInfoAsync_ShouldReturnUser_WhenExists()
    {
        var context = CreateDbContext();
        context.Users.Add(new User { Id = 1, Username = "Tom", Password = "123456" });
        await context.SaveChangesAsync();

        var service = CreateService(context);
        // Id 1 was seeded, so the lookup should find the user named "Tom".
        var result = await service.GetUserInfoAsync(1);

        Assert.NotNull(result);
        Assert.Equal("Tom", result.Username);
    }

    [Fact]
    public async Task GetUserInfoAsync_ShouldThrow_WhenNotFound()
    {
        var service = CreateService(CreateDbContext());
        await Assert.ThrowsAsync<BaseException>(() => service.GetUserInfoAsync(999));
    }

    [Fact]
    public async Task GetUserInfoByUsernameAsync_ShouldReturn_WhenExists()
    {
        var context = CreateDbContext();
        context.Users.Add(new User { Id = 2, Username = "Jerry", Password = "aaa" });
        await context.SaveChangesAsync();

        var service = CreateService(context);
        // A lookup by username must return the Id 2 that was seeded with it.
        var result = await service.GetUserInfoByUsernameAsync("Jerry");

        Assert.NotNull(result);
        Assert.Equal(2, result.Id);
    }

    [Fact]
    public async Task GetUserInfoByUsernameAsync_ShouldThrow_WhenNotFound()
    {
        var service = CreateService(CreateDbContext());
        await Assert.ThrowsAsync<BaseException>(() => service.GetUserInfoByUsernameAsync("Nobody"));
    }

    [Fact]
    public async Task ResetPasswordAsync_ShouldReset_WhenCorrectPassword()
    {
        var context = CreateDbContext();
        context.Users.Add(new User { Id = 3, Username = "test", Password = "old" });
        await context.SaveChangesAsync();

        var service = CreateService(context);
        // The arguments are the user id, the current password and the new password. "old" matches
        // the stored value, so the reset is allowed.
        var result = await service.ResetPasswordAsync(3, "old", "new");

        Assert.True(result);
        // The stored value is compared directly with "new", so the service is expected to store
        // the new password exactly as given.
        Assert.Equal("new", context.Users.Find(3)!.Password);
    }

    [Fact]
    public async Task ResetPasswordAsync_ShouldThrow_WhenWrongPassword()
    {
        var context = CreateDbContext();
        context.Users.Add(new User { Id = 4, Username = "test", Password = "oldPwd" });
        await context.SaveChangesAsync();

        var service = CreateService(context);
        // The supplied current password "wrong" does not match the stored "oldPwd", so the reset
        // must be refused.
        await Assert.ThrowsAsync<BaseException>(() => service.ResetPasswordAsync(4, "wrong", "new"));
    }

    [Fact]
    public async Task ResetPasswordAsync_ShouldThrow_WhenUserNotFound()
    {
        var service = CreateService(CreateDbContext());
        // No user 123 was seeded, so the reset must fail even with any password.
        await Assert.ThrowsAsync<BaseException>(() => service.ResetPasswordAsync(123, "anything", "new"));
    }

    [Fact]
    public async Task UpdateOlineStatusAsync_ShouldUpdateStatus()
    {
        var context = CreateDbContext();
        // Seeded as Offline, so a change to Online can be observed.
        context.Users.Add(new User { Id = 5, Username = "test", Password = "p", OnlineStatusEnum = UserOnlineStatus.Offline });
        await context.SaveChangesAsync();

        var service = CreateService(context);
        var result = await service.UpdateOlineStatusAsync(5, UserOnlineStatus.Online);

        Assert.True(result);
        Assert.Equal(UserOnlineStatus.Online, context.Users.Find(5)!.OnlineStatusEnum);
    }

    [Fact]
    public async Task UpdateOlineStatusAsync_ShouldThrow_WhenUserNotFound()
    {
        var service = CreateService(CreateDbContext());
        // Id 999 was never seeded, so the status update has no row to change.
        await Assert.ThrowsAsync<BaseException>(() => service.UpdateOlineStatusAsync(999, UserOnlineStatus.Online));
    }

    [Fact]
    public async Task UpdateUserAsync_ShouldUpdateUserFields()
    {
        var context = CreateDbContext();
        context.Users.Add(new User { Id = 6, Username = "test", Password = "p", NickName = "OldName" });
        await context.SaveChangesAsync();

        var service = CreateService(context);
        // Only NickName is set on the DTO, so the test covers that field alone.
        var dto = new UpdateUserDto { NickName = "NewName" };
        var result = await service.UpdateUserAsync(6, dto);

        Assert.NotNull(result);
        // Checked through Find on the shared context, so the tracked User itself must carry the
        // new name, not just the returned result.
        Assert.Equal("NewName", context.Users.Find(6)!.NickName);
    }

    [Fact]
    public async Task UpdateUserAsync_ShouldThrow_WhenNotFound()
    {
        var service = CreateService(CreateDbContext());
        await Assert.ThrowsAsync<BaseException>(() => service.UpdateUserAsync(123, new UpdateUserDto { NickName = "Test" }));
    }
}
