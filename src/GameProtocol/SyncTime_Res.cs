/*
 * Protobuf reply with a result code, the server time and its timezone.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SyncTime_Res
    {
        public int code;
        public int time;
        public int timezone;
    }
}
