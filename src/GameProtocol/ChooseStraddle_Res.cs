/*
 * Protobuf answer; PackHandler dispatches received frames named ChooseStraddle_Res to registered
 * handlers.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ChooseStraddle_Res
    {
        public int code;
    }
}
