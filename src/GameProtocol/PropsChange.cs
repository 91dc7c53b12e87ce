/*
 * Reports a prop's new count together with its PropsType and its PropsChangeCause.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PropsChange
    {
        public int newnum;
        public PropsType type;
        public PropsChangeCause why;
    }
}
