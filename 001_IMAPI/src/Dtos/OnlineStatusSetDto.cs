/*
 * Request body that sets an online status to one UserOnlineStatus value.
 */
using System.ComponentModel.DataAnnotations;
using IM_API.Models;

namespace IM_API.Dtos
{
    public record OnlineStatusSetDto
    {
        [Required]
        public UserOnlineStatus OnlineStatus { get; init; }
    }
}
