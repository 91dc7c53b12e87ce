/*
 * Notice of a game delay, giving the minutes added and the new timeout.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class HODelayGame
    {
        public int minute;
        public int new_timeout;
    }
}
