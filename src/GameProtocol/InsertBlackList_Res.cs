/*
 * Reply that echoes roleid and ban, plus the code and a time.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InsertBlackList_Res
    {
        public int ban;
        public int code;
        public int roleid;
        public int time;
    }
}
