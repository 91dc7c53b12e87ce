/*
 * Reply carrying only a result code.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetHistoryRecord_Res
    {
        public int code;
    }
}
