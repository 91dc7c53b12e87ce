/*
 * Reply with a result code and a RoomRecord.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetGameRecord_Res
    {
        public int code;
        public RoomRecord record;
    }
}
