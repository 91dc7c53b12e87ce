/*
 * Protobuf reply carrying only a result code for RubChangeCardPos.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RubChangeCardPos_Res
    {
        public int code;
    }
}
