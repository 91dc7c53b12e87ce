/*
 * Broadcast pairing a club id with a Discover_Runing record.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class BroadCreateRoom
    {
        public int clubid;
        public Discover_Runing info;
    }
}
