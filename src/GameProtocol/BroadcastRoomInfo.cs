/*
 * Broadcast wrapping a RoomInfo with a time and two integer codes, type and why.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class BroadcastRoomInfo
    {
        public RoomInfo roominfo;
        public int time;
        public int type;
        public int why;
    }
}
