/*
 * Protobuf reply carrying only a result code for the rub show-card request.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RubShowCard_Res
    {
        public int code;
    }
}
