/*
 * Create-room reply with a code, a RoomInfo and an invitation_code, the same field EnterRoom_Req
 * sends.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateRoom_Res
    {
        public int code;
        public int invitation_code;
        public RoomInfo roominfo;
    }
}
