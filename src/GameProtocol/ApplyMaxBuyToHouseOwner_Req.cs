/*
 * Request passed to the room owner: the applicant's id and name, the room name, the current buy,
 * the current maximum and the new maximum asked for.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ApplyMaxBuyToHouseOwner_Req
    {
        public int applyerid;
        public int curBuy;
        public int curMax;
        public string name;
        public int newMax;
        public string room_name;
    }
}
