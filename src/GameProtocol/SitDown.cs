/*
 * Protobuf notice that role roleid took the seat topos.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SitDown
    {
        public int roleid;
        public int topos;
    }
}
