/*
 * Insurance confirmation with buy_num, the chosen buy_outs, a code and payment_num. Its layout is
 * identical to InsuranceConFirm_Res.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InsuranceConfirm
    {
        public int buy_num;
        public List<int> buy_outs = new List<int>();
        public int code;
        public int payment_num;
    }
}
