/*
 * Protobuf reply to sitting down: result code, seat and a time.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SitDown_Res
    {
        public int code;
        public int pos;
        public int time;
    }
}
