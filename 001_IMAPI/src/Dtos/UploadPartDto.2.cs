using IM_API.Application.Consumers;
using IM_API.Models;
using IM_API.Tools;

namespace IM_API.Dtos
{
    public record UploadPartDto
    {
        public int Number { get; set; }
        public string ETag { get; set; } = string.Empty;
    }
}
