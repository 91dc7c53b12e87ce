/*
 * Room chat request: the same as ChatInRoom without the sender id.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ChatInRoom_Req
    {
        public int id;
        public int topos;
        public int type;
    }
}
