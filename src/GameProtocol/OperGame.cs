/*
 * Notice of a player action, giving its OperType, num, seat position and time.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class OperGame
    {
        public int num;
        public int position;
        public int time;
        public OperType type;
    }
}
