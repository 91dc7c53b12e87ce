/*
 * Reply that echoes the OptionType with a result code and a time.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class OperOption_Res
    {
        public int code;
        public int time;
        public OptionType type;
    }
}
