/*
 * Room chat push with an id, the sender's role id, a target position and a type.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ChatInRoom
    {
        public int id;
        public int roleid;
        public int topos;
        public int type;
    }
}
