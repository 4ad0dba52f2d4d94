/*
 * How a group accepts new members: with consent, open to anyone, or not at all.
 */
namespace IM_API.Models
{
    public enum GroupAuhority
    {
        REQUIRE_CONSENT = 0,
        ANYONE_CAN_JOIN = 1,
        NOT_ALLOWED_TO_JOIN = 2
    }
}
