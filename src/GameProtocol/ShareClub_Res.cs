/*
 * Protobuf reply carrying only a result code for ShareClub_Req.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ShareClub_Res
    {
        public int code;
    }
}
