/*
 * Protobuf reply to SetRemarks_Req: result code and the role concerned.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetRemarks_Res
    {
        public int code;
        public int role_id;
    }
}
