/*
 * Protobuf reply carrying only a result code for the rub-apply request.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RubApply_Res
    {
        public int code;
    }
}
