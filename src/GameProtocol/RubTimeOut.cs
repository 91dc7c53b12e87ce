/*
 * Protobuf message carrying a single result code when the rub times out.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RubTimeOut
    {
        public int code;
    }
}
