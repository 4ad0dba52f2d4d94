/*
 * Group-wide mute flag whose values are 0 and 2; no member uses 1.
 */
namespace IM_API.Models
{
    public enum GroupAllMembersBanned
    {
        ALLOWED = 0,
        BANNED = 2
    }
}
