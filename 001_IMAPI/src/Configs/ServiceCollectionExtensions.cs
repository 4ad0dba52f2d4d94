/*
 * Central dependency registration. AddAllService registers AutoMapper, the application services
 * and a RedLock distributed lock factory. AddModelValidation replaces ASP.NET Core's automatic
 * invalid-model response with the project's BaseResponse format.
 */
using IM_API.Configs.Options;
using IM_API.Dtos;
using IM_API.Interface.Services;
using IM_API.Services;
using IM_API.Tools;
using Microsoft.AspNetCore.Mvc;
using RedLockNet;
using RedLockNet.SERedis;
using RedLockNet.SERedis.Configuration;
using StackExchange.Redis;

namespace IM_API.Configs;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddAllService
        (this IServiceCollection services, IConfiguration configuration)
    {
        // Scans MapperConfig's assembly for AutoMapper profiles.
        services.AddAutoMapper(typeof(MapperConfig));

        //scoped
        services.AddScoped<IAuthService, AuthService>();
        // Scoped services get one instance per HTTP request or per consumed message scope, which
        // is how the MassTransit handlers receive them.
        services.AddScoped<IUserService, UserService>();
        services.AddScoped<IFriendSerivce, FriendService>();
        services.AddScoped<IMessageSevice, MessageService>();
        services.AddScoped<IConversationService, ConversationService>();

        services.AddScoped<IGroupService, GroupService>();

        services.AddScoped<ISequenceIdService, SequenceIdService>();
        services.AddScoped<ICacheService, RedisCacheService>();
        services.AddScoped<IStorageService, LocalStorageService>();
        services.AddScoped<IUploadTaskService, UploadTaskService>();
        //singleton
        services.AddSingleton<IJWTService, JWTService>();
        services.AddSingleton<IRefreshTokenService, RedisRefreshTokenService>();
        // Built on first resolution from the registered IConnectionMultiplexer, which
        // GetRequiredService demands. With a single multiplexer, RedLock takes locks on one Redis
        // endpoint.
        services.AddSingleton<IDistributedLockFactory>(sp =>
        {
            var redis = sp.GetRequiredService<IConnectionMultiplexer>();

            var multiplexers = new List<RedLockMultiplexer>
    {
        new RedLockMultiplexer(redis)
    };
            return RedLockFactory.Create(multiplexers);
        });
        return services;
    }

    public static IServiceCollection AddModelValidation(
    this IServiceCollection services,
    IConfiguration configuration)
    {
        services.Configure<ApiBehaviorOptions>(options =>
        {

            // Runs whenever automatic model validation fails. Only the first error message of the
            // first entry that has errors is returned, with PARAMETER_ERROR's code, so a request
            // with several bad fields reports just one.
            options.InvalidModelStateResponseFactory = context =>
            {
                // 提取所有校验错误信息
                var errors = context.ModelState
                    .Where(e => e.Value.Errors.Count > 0)
                    .Select(e => (new
                    {
                        Field = e.Key,
                        Message = e.Value.Errors.First().ErrorMessage
                    })
                    );
                Console.WriteLine(errors);
                return new BadRequestObjectResult(new BaseResponse<object>(CodeDefine.PARAMETER_ERROR.Code, errors.First().Message));//返回具体哪个字段错误
            };

        });
        return services;
    }
}
