/*
 * Enter-room reply with a result code, the room_id and a RoomInfo.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EnterRoom_Res
    {
        public int code;
        public RoomInfo info;
        public int room_id;
    }
}
