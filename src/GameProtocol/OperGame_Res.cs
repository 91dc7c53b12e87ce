/*
 * Reply that echoes the action type and num, with a code and a time.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class OperGame_Res
    {
        public int code;
        public int num;
        public int time;
        public OperType type;
    }
}
