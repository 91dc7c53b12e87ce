/*
 * Protobuf reply carrying only a result code for showing public cards.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ShowPubPoker_Res
    {
        public int code;
    }
}
