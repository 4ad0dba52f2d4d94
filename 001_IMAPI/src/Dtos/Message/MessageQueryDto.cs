/*
 * A paging query for one conversation's messages, with a nullable cursor.
 */
using System.ComponentModel.DataAnnotations;

namespace IM_API.Dtos.Message
{
    public class MessageQueryDto
    {
        [Required(ErrorMessage ="会话ID必填")]
        public int ConversationId { get; set; }
        /// <summary>
        /// 上次获取的顺序
        /// </summary>
        public long? Cursor {  get; set; }
        /// <summary>
        /// 查询方向，0为向上为最新，1为向下为最旧
        /// </summary>
        public int Direction { get; set; } = 0;
        /// <summary>
        /// No range attribute bounds Limit, so zero, negative or very large values pass through
        /// unchanged.
        /// </summary>
        public int Limit { get; set; } = 20;
    }
}
