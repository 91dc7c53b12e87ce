/*
 * Queue progress notice carrying move_set.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LoginQueue
    {
        public int move_set;
    }
}
