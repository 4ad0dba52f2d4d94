/*
 * A group edit request in which each of the three fields is nullable.
 */
using System.ComponentModel.DataAnnotations;

namespace IM_API.Dtos.Group
{
    public class GroupUpdateDto
    {
        public string? GroupName {  get; set; }
        public string? Description {  get; set; }
        public string? Avatar { get; set; }
    }
}
