/*
 * Delay reply giving the new timeout and the cost of the next delay.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InsuranceApplyDelay_Res
    {
        public int code;
        public int next_delay_cost;
        public int timeout;
    }
}
