/*
 * Sends a new insurance buy_num.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InsuranceChangeNum
    {
        public int buy_num;
    }
}
