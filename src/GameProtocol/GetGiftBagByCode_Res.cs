/*
 * Reply carrying only a result code.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetGiftBagByCode_Res
    {
        public int code;
    }
}
