/*
 * State of one seat, holding its bet, four hand ints from hand1 to hand4, an all-in flag and num.
 * It also carries current and previous role ids and two status enums.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PosInfo
    {
        public int bet;
        public int hand1;
        public int hand2;
        public int hand3;
        public int hand4;
        public bool isallin;
        public int num;
        public int posid;
        public RoleStatus roleStatus;
        public int roleid_cur;
        public int roleid_pre;
        public PosStatus status;
    }
}
