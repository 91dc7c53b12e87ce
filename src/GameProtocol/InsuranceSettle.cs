/*
 * Settlement for one player_id, with a code, a result value and a time.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InsuranceSettle
    {
        public int code;
        public int player_id;
        public int result;
        public int time;
    }
}
