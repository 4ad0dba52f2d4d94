/*
 * Adds a settable integer Number to the partial UploadPartDto class.
 */
using IM_API.Models;
using IM_API.Tools;

namespace IM_API.Dtos
{
    public partial class UploadPartDto
    {
        public int Number { get; set; }
    }
}
