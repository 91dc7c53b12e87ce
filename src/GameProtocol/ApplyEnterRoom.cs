/*
 * Protobuf message with a result code and a room id.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ApplyEnterRoom
    {
        public int code;
        public int room_id;
    }
}
