/*
 * An online-status change request. Required cannot reject the enum's default value.
 */
using IM_API.Models;
using IM_API.Tools;
using System.ComponentModel.DataAnnotations;

namespace IM_API.Dtos.User
{
    public record OnlineStatusSetDto
    {
        [Required]
        public UserOnlineStatus OnlineStatus { get; init; }
    }
}
