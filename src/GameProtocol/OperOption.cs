/*
 * Notice that roleid chose an OptionType at the given time.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class OperOption
    {
        public int roleid;
        public int time;
        public OptionType type;
    }
}
