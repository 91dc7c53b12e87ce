/*
 * Reply with a result code and the resulting maximum.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ApplyMaxBuy_Res
    {
        public int code;
        public int newMax;
    }
}
