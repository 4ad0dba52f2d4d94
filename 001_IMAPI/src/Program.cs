/*
 * Builds and runs the web host. It registers controllers with a global exception filter,
 * validation, the app services, RabbitMQ, the MySQL context, Redis, JWT bearer authentication and
 * SignalR. It then creates the database tables, serves uploaded files statically, and maps the
 * controllers and the /chat hub. Authentication runs before authorization, so the user is known by
 * the time policies are checked.
 */
using System.Text;
using IM_API.Configs;
using IM_API.Configs.Options;
using IM_API.Filters;
using IM_API.Hubs;
using IM_API.Models;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.FileProviders;
using Microsoft.IdentityModel.Tokens;
using StackExchange.Redis;

var builder = WebApplication.CreateBuilder(args);
var configuration = builder.Configuration;

builder.Services.AddControllers(options => options.Filters.Add<GlobalExceptionFilter>());
builder.Services.AddModelValidation(configuration);
builder.Services.AddAllService(configuration);
builder.Services.AddRabbitMQ(configuration.GetSection("RabbitMQOptions").Get<RabbitMQOptions>()!);

// MySQL（Pomelo）
var connectionString = configuration.GetConnectionString("DefaultConnection");
// AutoDetect connects to the server at startup to read its version, so MySQL must be reachable
// before the app starts.
var serverVersion = ServerVersion.AutoDetect(connectionString);
builder.Services.AddDbContext<ImContext>(options => options.UseMySql(connectionString, serverVersion));

// Redis：序列号、连接id、锁用 IConnectionMultiplexer，缓存用 IDistributedCache
var redis = configuration.GetConnectionString("Redis")!;
// Connect runs at once during startup, and every consumer that resolves the multiplexer gets this
// same instance.
builder.Services.AddSingleton<IConnectionMultiplexer>(ConnectionMultiplexer.Connect(redis));
builder.Services.AddStackExchangeRedisCache(options => options.Configuration = redis);
builder.Services.AddHttpContextAccessor();

// JWT：与 JWTService 的签发参数一致；"sub" 映射为 NameIdentifier；Hub 从 access_token 查询参数取令牌
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
    .AddJwtBearer(options =>
    {
        // Only the issuer, audience and signing key are set here; checks such as token lifetime
        // keep their library defaults.
        options.TokenValidationParameters = new TokenValidationParameters
        {
            ValidIssuer = configuration["Jwt:Issuer"],
            ValidAudience = configuration["Jwt:Audience"],
            IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(configuration["Jwt:Key"]!))
        };
        options.Events = new JwtBearerEvents
        {
            OnMessageReceived = context =>
            {
                // Browsers cannot set headers on WebSocket requests, so SignalR clients send the
                // token as a query parameter; it is used only for paths under /chat, and other
                // requests still need the Authorization header.
                var token = context.Request.Query["access_token"];
                if (!string.IsNullOrEmpty(token) && context.Request.Path.StartsWithSegments("/chat"))
                    context.Token = token;
                return Task.CompletedTask;
            }
        };
    });
builder.Services.AddSignalR();

var app = builder.Build();

// InitialCreate 的 Up 为空，迁移无法建新库：按 ImContext 建表
using (var scope = app.Services.CreateScope())
    scope.ServiceProvider.GetRequiredService<ImContext>().Database.EnsureCreated();

// LocalStorageService 写入 uploads/files，UrlTools 生成 /uploads/files/{objectName}
var files = Path.Combine(app.Environment.ContentRootPath, "uploads", "files");
// Created before PhysicalFileProvider, which throws if its root folder does not exist.
Directory.CreateDirectory(files);
// ServeUnknownFileTypes lets files with any extension be downloaded; without it, unrecognized
// extensions return 404.
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(files),
    RequestPath = "/uploads/files",
    ServeUnknownFileTypes = true
});
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();
app.MapHub<ChatHub>("/chat");

app.Run();

public partial class Program { }
