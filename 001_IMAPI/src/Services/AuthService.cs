/*
 * Handles login and registration against the Users table. Login finds the user by username,
 * compares the stored password with the one given, and throws a BaseException carrying a
 * CodeDefine on failure. Registration rejects a taken username, maps the request to a new User
 * through AutoMapper, and saves it.
 */
using AutoMapper;
using IM_API.Dtos.Auth;
using IM_API.Dtos.User;
using IM_API.Exceptions;
using IM_API.Interface.Services;
using IM_API.Models;
using IM_API.Tools;
using Microsoft.EntityFrameworkCore;

namespace IM_API.Services
{
    public class AuthService : IAuthService
    {
        private readonly ImContext _context;
        private readonly ILogger<AuthService> _logger;
        private readonly IMapper _mapper;

        public AuthService(ImContext context, ILogger<AuthService> logger, IMapper mapper)
        {
            _context = context;
            _logger = logger;
            _mapper = mapper;
        }

        /// <summary>
        /// 用户名密码登录
        /// </summary>
        /// <exception cref="BaseException">用户不存在或密码错误</exception>
        public async Task<User> LoginAsync(LoginRequestDto dto)
        {
            var user = await _context.Users.FirstOrDefaultAsync(x => x.Username == dto.Username)
                ?? throw new BaseException(CodeDefine.USER_NOT_FOUND);
            // The checks run in order, so an unknown username yields USER_NOT_FOUND before any
            // password is compared.
            if (user.Password != dto.Password) throw new BaseException(CodeDefine.PASSWORD_ERROR);
            return user;
        }

        /// <summary>
        /// 注册
        /// </summary>
        /// <exception cref="BaseException">用户名已存在</exception>
        public async Task<UserInfoDto> RegisterAsync(RegisterRequestDto dto)
        {
            var username = dto.Username;
            if (await _context.Users.AnyAsync(x => x.Username == username))
                throw new BaseException(CodeDefine.USER_EXISTS);
            var user = _mapper.Map<User>(dto);
            _context.Users.Add(user);
            // The int Id is filled in by the database on save, so the returned UserInfoDto is
            // mapped only after SaveChangesAsync.
            await _context.SaveChangesAsync();
            return _mapper.Map<UserInfoDto>(user);
        }
    }
}
