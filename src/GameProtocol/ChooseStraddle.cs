/*
 * Protobuf message; Pack.Create puts its class name, ChooseStraddle, in the frame.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ChooseStraddle
    {
        public int pos;
    }
}
