/*
 * Notice carrying only a code.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class Present_Notice
    {
        public int code;
    }
}
