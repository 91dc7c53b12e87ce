/*
 * Reply to a delay that echoes minute and new_timeout together with the code.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class HODelayGame_Res
    {
        public int code;
        public int minute;
        public int new_timeout;
    }
}
