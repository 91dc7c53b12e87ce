/*
 * Protobuf message carrying a seat position and a timeout value.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ApplyDelay
    {
        public int pos;
        public int timeout;
    }
}
