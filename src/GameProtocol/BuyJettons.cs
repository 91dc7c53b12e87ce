/*
 * Broadcast with a seat position, a RoomInfo and a time.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class BuyJettons
    {
        public int position;
        public RoomInfo roominfo;
        public int time;
    }
}
