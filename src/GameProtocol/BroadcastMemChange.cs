/*
 * Broadcast of a club member change: club info, message text, a time, a MemChangeType and the id
 * in who.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class BroadcastMemChange
    {
        public ClubBaseInfo info;
        public string message_content;
        public int time;
        public MemChangeType type;
        public int who;
    }
}
