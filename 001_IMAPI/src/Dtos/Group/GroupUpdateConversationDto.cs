/*
 * Carries a group conversation's newest state: the highest sequence id, the last message, its
 * sender's name and its time.
 */
using System.ComponentModel.DataAnnotations;

namespace IM_API.Dtos.Group
{
    public class GroupUpdateConversationDto
    {
        public int GroupId {  get; set; }
        public long MaxSequenceId { get; set; }
        public string LastMessage { get; set; }
        public string LastSenderName { get; set; }
        public DateTimeOffset LastUpdateTime { get; set; }

        public GroupUpdateConversationDto() { }
    }
}
