/*
 * Three names alias the value 0, so ToString on 0 may return any one of them.
 */
namespace GameProtocol
{
    public enum ClubOptMsgType
    {
        msgType_addMember = 0,
        ClubOptMsgType_Apply = 0,
        CLUB_OPT_MSG_JOINCLUB = 0,
        msgType_operatResult = 1,
    }
}
