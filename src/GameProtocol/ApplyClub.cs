/*
 * Protobuf message that holds nothing but a result code.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ApplyClub
    {
        public int code;
    }
}
