/*
 * Requests one OptionType, such as leaving the room or standing up.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class OperOption_Req
    {
        public OptionType type;
    }
}
