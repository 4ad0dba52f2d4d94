/*
 * Issues and renews credentials over HTTP POST. Login checks the user through the auth service and
 * maps the result to user info. It then creates an access token and a refresh token. Register
 * hands the request to the auth service and returns the created user info. Refresh swaps a valid
 * refresh token for a new access token. Each success is wrapped in BaseResponse, and the role
 * passed for the access token is always "user".
 */
using Microsoft.AspNetCore.Mvc;
using IM_API.Dtos;
using IM_API.Dtos.Auth;
using IM_API.VOs.Auth;
using IM_API.Interface.Services;
using IM_API.Tools;
using AutoMapper;
using IM_API.Models;
using IM_API.VOs;
using IM_API.Dtos.User;
using System.Diagnostics;
using LoginRequestDto = IM_API.Dtos.Auth.LoginRequestDto;
using RefreshDto = IM_API.Dtos.Auth.RefreshDto;
using RegisterRequestDto = IM_API.Dtos.Auth.RegisterRequestDto;
using UserInfoDto = IM_API.Dtos.User.UserInfoDto;

namespace IM_API.Controllers
{
    [Route("api/[controller]/[action]")]
    [ApiController]
    public class AuthController : ControllerBase
    {
        private readonly ILogger<AuthController> _logger;
        private readonly IAuthService _authService;
        private readonly IUserService _userService;
        private readonly IJWTService _jwtService;
        private readonly IRefreshTokenService _refreshTokenService;
        private readonly IConfiguration _configuration;
        private IMapper _mapper;
        public AuthController(
            ILogger<AuthController> logger,
            IAuthService authService,
            IJWTService jwtService,
            IRefreshTokenService refreshTokenService,
            IConfiguration configuration,
            IUserService userService,
            IMapper mapper
        )
        {
            _logger = logger;
            _authService = authService;
            _jwtService = jwtService;
            _refreshTokenService = refreshTokenService;
            _configuration = configuration;
            _userService = userService;
            _mapper = mapper;
        }

        [HttpPost]
        public async Task<IActionResult> Login(LoginRequestDto dto)
        {
            // One stopwatch runs through the whole method and is never reset, so each logged
            // figure counts from entry: 40 ms in LoginAsync followed by 2 ms of mapping logs 40,
            // then 42.
            var sw = Stopwatch.StartNew();
            var user = await _authService.LoginAsync(dto);
            _logger.LogInformation("服务耗时: {ms}ms", sw.ElapsedMilliseconds);
            var userInfo = _mapper.Map<UserInfoDto>(user);
            _logger.LogInformation("序列化耗时: {ms}ms", sw.ElapsedMilliseconds);
            // The token comes back with its expiry so the client knows when to call Refresh; the
            // id and username come from the entity LoginAsync returned, not from the request.
            var (token, expiresAt) = _jwtService.CreateAccessTokenForUser(user.Id, user.Username, "user");
            _logger.LogInformation("Token生成耗时: {ms}ms", sw.ElapsedMilliseconds);
            // The refresh token is created after the access token and sent to the client as is,
            // which later posts it to Refresh.
            var refreshToken = await _refreshTokenService.CreateRefreshTokenAsync(user.Id);
            _logger.LogInformation("RefreshToken生成耗时: {ms}ms", sw.ElapsedMilliseconds);
            var res = new BaseResponse<LoginVo>(new LoginVo(userInfo, token, refreshToken, expiresAt));
            _logger.LogInformation("总耗时: {ms}ms", sw.ElapsedMilliseconds);
            return Ok(res);
        }

        [HttpPost]
        public async Task<IActionResult> Register(RegisterRequestDto dto)
        {
            var userInfo = await _authService.RegisterAsync(dto);
            var res = new BaseResponse<UserInfoDto>(userInfo);
            return Ok(res);
        }

        [HttpPost]
        [ProducesResponseType(typeof(BaseResponse<LoginVo>), 200)]
        public async Task<IActionResult> Refresh(RefreshDto dto)
        {
            // 1. 验证 refresh token
            var (ok, userId) = await _refreshTokenService.ValidateRefreshTokenAsync(dto.refreshToken);

            // A failed check stops before any user lookup and answers 401 with the AUTH_FAILED
            // code inside the usual response wrapper.
            if (!ok)
            {
                var err = new BaseResponse<LoginVo>(CodeDefine.AUTH_FAILED);
                return Unauthorized(err);
            }

            // 2. 查找用户
            var userinfo = await _userService.GetUserInfoAsync(userId);

            // 3. 生成新的 Access Token
            var (token, expiresAt) = _jwtService.CreateAccessTokenForUser(userinfo.Id, userinfo.Username, "user");

            // 4. 返回 Access Token 与原 refresh token
            var res = new BaseResponse<LoginVo>(new LoginVo(userinfo, token, dto.refreshToken, expiresAt));

            return Ok(res);
        }
    }
}
