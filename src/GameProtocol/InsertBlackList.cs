/*
 * Notice that a ban value was applied to roleid at a given time.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InsertBlackList
    {
        public int ban;
        public int roleid;
        public int time;
    }
}
