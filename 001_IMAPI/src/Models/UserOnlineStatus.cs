/*
 * Online flag stored as a signed byte: 0 for offline, 1 for online.
 */
namespace IM_API.Models
{
    public enum UserOnlineStatus : sbyte
    {
        Offline = 0,
        Online = 1,
    }
}
