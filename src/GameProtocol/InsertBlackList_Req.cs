/*
 * Requests a ban value for the given roleid.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InsertBlackList_Req
    {
        public int ban;
        public int roleid;
    }
}
