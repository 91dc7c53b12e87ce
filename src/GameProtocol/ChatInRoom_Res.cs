/*
 * Room chat reply holding only a result code.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ChatInRoom_Res
    {
        public int code;
    }
}
