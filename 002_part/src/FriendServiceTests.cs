/*
 * Exercises FriendService against a fresh EF Core in-memory database for each test, covering
 * blocking, deleting and listing friends and sending friend requests. Each test seeds Users or
 * Friends, saves, then builds the service on the same context so the assertions can read the rows
 * it changed. The mapper turns a FriendRequest into a Friend with ResponseUser as UserId and
 * RequestUser as FriendId. The message publisher is an unconfigured mock, so published messages go
 * nowhere. Missing rows or users are expected to raise BaseException.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Moq;
using Xunit;
using AutoMapper;

using IM_API.Models;
using IM_API.Services;
using IM_API.Dtos.Friend;
using MassTransit;
using IM_API.Exceptions;

public class FriendServiceTests
{
    private ImContext CreateDbContext()
    {
        // A GUID name isolates each test's store; a shared name would let the single-row and
        // empty-table assertions see other tests' data.
        var options = new DbContextOptionsBuilder<ImContext>()
            .UseInMemoryDatabase(Guid.NewGuid().ToString())
            .Options;
        return new ImContext(options);
    }

    private IMapper CreateMapper()
    {
        var config = new MapperConfiguration(cfg =>
        {
            cfg.CreateMap<Friend, FriendInfoDto>();
            cfg.CreateMap<FriendRequestDto, FriendRequest>();
            cfg.CreateMap<HandleFriendRequestDto, FriendRequest>();
            // The accepting user becomes UserId, the requester becomes FriendId, and every Friend
            // made this way gets the fixed remark "AutoAdded". The other three maps copy members
            // whose names match.
            cfg.CreateMap<FriendRequest, Friend>()
                .ForMember(dest => dest.UserId, opt => opt.MapFrom(src => src.ResponseUser))
                .ForMember(dest => dest.FriendId, opt => opt.MapFrom(src => src.RequestUser))
                .ForMember(dest => dest.RemarkName, opt => opt.MapFrom(src => "AutoAdded"));
        });
        return config.CreateMapper();
    }

    private FriendService CreateService(ImContext context)
    {
        var loggerMock = new Mock<ILogger<FriendService>>();
        // IPublishEndpoint is a Moq mock with no setups, so any publish call completes without
        // sending anything and nothing checks it afterwards.
        return new FriendService(context, loggerMock.Object, CreateMapper(), new Mock<IPublishEndpoint>().Object);
    }

    [Fact]
    public async Task BlockFriendAsync_Should_Set_Status_To_Blocked()
    {
        var context = CreateDbContext();
        context.Friends.Add(new Friend
        {
            Id = 1,
            UserId = 10,
            FriendId = 20,
            StatusEnum = FriendStatus.Added,
            RemarkName = "test remark"
        });
        await context.SaveChangesAsync();

        var service = CreateService(context);
        // User 10 owns Friend row 1, so the block is applied to that relationship.
        var result = await service.BlockeFriendAsync(10, 1);

        Assert.True(result);
        // Find returns the tracked instance, so this shows that the status changed on the entity
        // the service loaded through this context.
        Assert.Equal(FriendStatus.Blocked, context.Friends.Find(1)!.StatusEnum);
    }

    [Fact]
    public async Task BlockFriendAsync_Should_Throw_When_NotFound()
    {
        var service = CreateService(CreateDbContext());
        // Row 99 does not exist in the empty store, so the service must report it with
        // BaseException.
        await Assert.ThrowsAsync<BaseException>(() => service.BlockeFriendAsync(10, 99));
    }

    [Fact]
    public async Task DeleteFriendAsync_Should_Remove_Friend()
    {
        var context = CreateDbContext();
        context.Friends.Add(new Friend
        {
            Id = 2,
            UserId = 1,
            FriendId = 3,
            RemarkName = "remark",
            StatusEnum = FriendStatus.Added
        });
        await context.SaveChangesAsync();

        var service = CreateService(context);
        // User 1 owns row 2, so the delete removes the only seeded relationship and leaves the
        // table empty.
        var result = await service.DeleteFriendAsync(1, 2);

        Assert.True(result);
        Assert.Empty(context.Friends);
    }

    [Fact]
    public async Task GetFriendListAsync_Should_Return_Only_Added_Friends()
    {
        var context = CreateDbContext();
        // 好友列表连带好友的用户信息，好友须是存在的用户
        context.Users.AddRange(
            new User { Id = 2, Username = "B", Password = "p" },
            new User { Id = 3, Username = "C", Password = "p" });
        // Both rows belong to user 1 and differ only in status, so a single result means the
        // Blocked friend was left out.
        context.Friends.AddRange(
            new Friend { UserId = 1, FriendId = 2, RemarkName = "a1", StatusEnum = FriendStatus.Added },
            new Friend { UserId = 1, FriendId = 3, RemarkName = "a2", StatusEnum = FriendStatus.Blocked });
        await context.SaveChangesAsync();

        var service = CreateService(context);
        var result = await service.GetFriendListAsync(1, 1, 10, false);

        Assert.Single(result);
    }

    [Fact]
    public async Task SendFriendRequestAsync_Should_Succeed()
    {
        var context = CreateDbContext();
        context.Users.Add(new User { Id = 10, Username = "A", Password = "123" });
        context.Users.Add(new User { Id = 20, Username = "B", Password = "123" });
        await context.SaveChangesAsync();

        var service = CreateService(context);
        // Both users exist, so the request should be accepted.
        var result = await service.SendFriendRequestAsync(new FriendRequestDto { FromUserId = 10, ToUserId = 20 });

        Assert.True(result);
        // Exactly one FriendRequest row must be stored for the pair.
        Assert.Single(context.FriendRequests);
        // 好友关系在请求被接受后才建立
        Assert.Empty(context.Friends);
    }

    [Fact]
    public async Task SendFriendRequestAsync_Should_Throw_When_User_NotFound()
    {
        var context = CreateDbContext();
        // Only user 10 is seeded, so the target user 99 is missing and the request must be
        // rejected.
        context.Users.Add(new User { Id = 10, Username = "A", Password = "123" });
        await context.SaveChangesAsync();

        var service = CreateService(context);
        await Assert.ThrowsAsync<BaseException>(() =>
            service.SendFriendRequestAsync(new FriendRequestDto { FromUserId = 10, ToUserId = 99 }));
    }
}
