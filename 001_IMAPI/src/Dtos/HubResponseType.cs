/*
 * Kinds of hub response numbered from 1, so the default value zero matches no member.
 */
namespace IM_API.Dtos
{
    public enum HubResponseType
    {
        ChatMsg = 1,  // WsMessage
        SystemNotice = 2,  // SystemMessage
        ActionStatus = 3   // ActionStatus
    }
}
