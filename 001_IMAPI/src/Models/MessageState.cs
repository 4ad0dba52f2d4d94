/*
 * Message state: 0 once sent, 1 once withdrawn.
 */
namespace IM_API.Models
{
    public enum MessageState
    {
        Sent = 0,
        Withdrwan = 1,
    }
}
