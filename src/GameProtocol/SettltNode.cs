/*
 * Protobuf settlement entry for one seat: grade, four hand values, and insurance bought and paid
 * out.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SettltNode
    {
        public int grade;
        public int hand1;
        public int hand2;
        public int hand3;
        public int hand4;
        public int insurance_buy;
        public int insurance_payment;
        public int posnum;
    }
}
