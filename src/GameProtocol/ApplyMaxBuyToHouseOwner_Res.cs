/*
 * The applyerid field ties this answer to one applicant; the code and newMax fields hold the
 * answer itself.
 */
using ProtoBuf;

namespace GameProtocol
{
    // 房主对 ApplyMaxBuyToHouseOwner_Req 的回复：code 0 同意（newMax 为给的总带入），其他为拒绝
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ApplyMaxBuyToHouseOwner_Res
    {
        public int applyerid;
        public int code;
        public int newMax;
    }
}
