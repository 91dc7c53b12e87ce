/*
 * Asks for a room's info by roomid, with a plain int type.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetRoomInfo_Req
    {
        public int roomid;
        public int type;
    }
}
