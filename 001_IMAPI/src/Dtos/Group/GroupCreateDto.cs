/*
 * A group-creation request validated by data annotations on name and avatar. UserIDs has no
 * attribute or initialiser, so it may arrive null or empty.
 */
using System.ComponentModel.DataAnnotations;

namespace IM_API.Dtos.Group
{
    public class GroupCreateDto
    {
        public List<int> UserIDs { get; set; }
        [Required(ErrorMessage ="群名称必填")]
        [MaxLength(20,ErrorMessage ="群名称不能大于20字符")]
        public string Name { get; set; } = null!;
        [Required(ErrorMessage ="群头像必填")]
        public string Avatar { get; set; } = null!;

        public GroupCreateDto() { }
    }
}
