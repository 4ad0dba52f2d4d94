/*
 * Client device kinds, stored as the numbers 0 to 4.
 */
namespace IM_API.Models
{
    public enum DeviceDtype
    {
        ANDROID = 0,
        IOS = 1,
        PC = 2,
        PAD = 3,
        OTHER = 4
    }
}
