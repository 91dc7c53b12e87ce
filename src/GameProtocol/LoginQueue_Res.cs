/*
 * Queue reply with curr_set, two limits, a scan_cd value and a result code.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LoginQueue_Res
    {
        public int code;
        public int curr_set;
        public int limit_a;
        public int limit_b;
        public int scan_cd;
    }
}
