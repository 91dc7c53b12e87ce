/*
 * Reply with a result code and a RoomInfo.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetRoomInfo_Res
    {
        public int code;
        public RoomInfo roominfo;
    }
}
