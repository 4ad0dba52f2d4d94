/*
 * Exercises AuthService login and registration against a fresh EF Core in-memory database for each
 * test, so no test sees another test's rows. Each test seeds users through the context it then
 * hands to the service, and afterwards checks the returned DTO or the rows the service persisted.
 * Failure paths are asserted by exception type: BaseException for rejected credentials or a
 * duplicate username, and the underlying exception type where a save fails or the request is null.
 * ThrowOnSaveImContext substitutes a context whose async save throws, so a database failure can be
 * simulated without a real store.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Moq;
using Xunit;
using AutoMapper;

using IM_API.Models;
using IM_API.Services;
using IM_API.Dtos.Auth;
using IM_API.Dtos.User;
using IM_API.Exceptions;

public class AuthServiceTests
{
    /// <summary>
    /// A new GUID as the database name gives each call its own in-memory store; reusing a name
    /// would share rows between tests and upset the duplicate-user and id assertions.
    /// </summary>
    private ImContext CreateDbContext()
    {
        var options = new DbContextOptionsBuilder<ImContext>()
            .UseInMemoryDatabase(Guid.NewGuid().ToString())
            .Options;

        return new ImContext(options);
    }

    private IMapper CreateMapper()
    {
        // Only these two maps exist, so mapping any other type pair through this mapper throws at
        // run time.
        var config = new MapperConfiguration(cfg =>
        {
            cfg.CreateMap<RegisterRequestDto, User>();
            cfg.CreateMap<User, UserInfoDto>();
        });

        return config.CreateMapper();
    }

    /// <summary>
    /// The logger is a bare mock, so log calls are accepted and ignored. Passing a mapper lets a
    /// test replace the mapping setup; otherwise the one from CreateMapper is used.
    /// </summary>
    private AuthService CreateService(ImContext context, IMapper? mapper = null)
    {
        var loggerMock = new Mock<ILogger<AuthService>>();
        var realMapper = mapper ?? CreateMapper();

        return new AuthService(
            context,
            loggerMock.Object,
            realMapper
        );
    }

    [Fact]
    public async Task LoginAsync_ShouldReturnUser_WhenValidCredentials()
    {
        // Arrange
        var context = CreateDbContext();
        context.Users.Add(new User
        {
            Id = 1,
            Username = "Tom",
            Password = "123456",
            NickName = "测试用户"
        });
        // Without this save the added user stays only in the change tracker, and a query run by
        // the service would not find it.
        await context.SaveChangesAsync();

        var service = CreateService(context);

        var request = new LoginRequestDto
        {
            Username = "Tom",
            Password = "123456"
        };

        // Act
        var result = await service.LoginAsync(request);

        // Assert
        Assert.NotNull(result);
        // The seed sets Id 1 explicitly, so getting 1 back ties the result to that stored row.
        Assert.Equal(1, result.Id);
        Assert.Equal("Tom", result.Username);
    }

    [Fact]
    public async Task LoginAsync_ShouldThrowException_WhenInvalidCredentials()
    {
        // Arrange
        var context = CreateDbContext();
        // The database is left empty, so no user can match and the login must be rejected.
        var service = CreateService(context);

        var request = new LoginRequestDto
        {
            Username = "NotExist",
            Password = "wrong"
        };

        // Act & Assert
        await Assert.ThrowsAsync<BaseException>(async () =>
        {
            await service.LoginAsync(request);
        });
    }

    [Fact]
    public async Task LoginAsync_IsCaseSensitive_ForUsername()
    {
        // Arrange: 存储 "Tom"
        var context = CreateDbContext();
        // Only "Tom" is stored. Logging in as "tom" with the correct password must still fail,
        // which pins usernames as compared case-sensitively.
        context.Users.Add(new User { Id = 10, Username = "Tom", Password = "p" });
        await context.SaveChangesAsync();

        var service = CreateService(context);

        // Act & Assert: 使用不同大小写 "tom" 预期抛 BaseException
        await Assert.ThrowsAsync<BaseException>(async () =>
        {
            await service.LoginAsync(new LoginRequestDto { Username = "tom", Password = "p" });
        });
    }

    [Fact]
    public async Task RegisterAsync_ShouldPersistUserAndReturnDto_WhenNewUser()
    {
        // Arrange
        var context = CreateDbContext();
        var service = CreateService(context);

        var request = new RegisterRequestDto
        {
            Username = "Jerry",
            Password = "123456"
        };

        // Act
        var result = await service.RegisterAsync(request);

        // Assert
        Assert.NotNull(result);
        Assert.Equal("Jerry", result.Username);
        // The request carries no id, so a positive value shows that one was assigned when the user
        // was saved.
        Assert.True(result.Id > 0);

        // Reading back through the same context confirms that the user was written to the store
        // and not only returned.
        var persisted = await context.Users.FirstOrDefaultAsync(u => u.Username == "Jerry");
        Assert.NotNull(persisted);
        Assert.Equal("Jerry", persisted!.Username);
    }

    [Fact]
    public async Task RegisterAsync_ShouldThrowException_WhenUserExists()
    {
        // Arrange
        var context = CreateDbContext();
        // No Id is set, so the in-memory provider generates one; only the username matters for the
        // duplicate check.
        context.Users.Add(new User
        {
            Username = "Tom",
            Password = "12223"
        });
        await context.SaveChangesAsync();

        var service = CreateService(context);

        var request = new RegisterRequestDto
        {
            Username = "Tom",
            Password = "123"
        };

        // Act & Assert
        await Assert.ThrowsAsync<BaseException>(() =>
            service.RegisterAsync(request));
    }

    [Fact]
    public async Task RegisterAsync_ShouldPropagateSaveException_WhenSaveFails()
    {
        // 引入一个继承自 ImContext 的子类，覆盖 SaveChangesAsync 抛出异常
        var options = new DbContextOptionsBuilder<ImContext>()
            .UseInMemoryDatabase(Guid.NewGuid().ToString())
            .Options;

        // With throwOnSave set to true, every call to the overridden SaveChangesAsync throws
        // before anything is stored.
        var throwingContext = new ThrowOnSaveImContext(options, throwOnSave: true);

        var service = CreateService(throwingContext);

        var req = new RegisterRequestDto { Username = "X", Password = "P" };

        // Act & Assert - 预期 SaveChangesAsync 的异常向上传播
        var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => service.RegisterAsync(req));
        // Matching the message shows that the exception raised by the overriding context reached
        // the caller unchanged rather than wrapped or replaced.
        Assert.Contains("Simulated DB save error", ex.Message);
    }

    [Fact]
    public async Task RegisterAsync_NullDto_ThrowsNullReferenceException_CurrentBehavior()
    {
        // 当前实现直接访问 registerDto.Username，null 会触发 NullReferenceException
        var context = CreateDbContext();
        var service = CreateService(context);

        await Assert.ThrowsAsync<NullReferenceException>(async () =>
        {
            // The null-forgiving operator only silences the nullable warning; a real null still
            // reaches RegisterAsync.
            await service.RegisterAsync(null!);
        });
    }

    /// <summary>
    /// 覆盖 SaveChangesAsync 以在 DB 保存时抛出异常，用于测试 Service 对 DB 层错误的传播
    /// </summary>
    private class ThrowOnSaveImContext : ImContext
    {
        /// <summary>
        /// Fixed at construction. When it is false, the context behaves like a plain ImContext.
        /// </summary>
        private readonly bool _throw;

        public ThrowOnSaveImContext(DbContextOptions<ImContext> options, bool throwOnSave) : base(options)
        {
            _throw = throwOnSave;
        }

        /// <summary>
        /// Only this overload is overridden, so the synchronous SaveChanges and the overload taking
        /// a bool bypass the throw.
        /// </summary>
        public override Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
        {
            if (_throw) throw new InvalidOperationException("Simulated DB save error");
            return base.SaveChangesAsync(cancellationToken);
        }
    }
}
