/*
 * Time reply that gives time and timezone as ints.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetRSTime_Res
    {
        public int time;
        public int timezone;
    }
}
