/*
 * Message holding only a code.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InsuranceBegin
    {
        public int code;
    }
}
