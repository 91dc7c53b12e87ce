/*
 * Protobuf request that sets the remark text and the tag for a role.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetRemarks_Req
    {
        public string remarks;
        public int role_id;
        public int tag_id;
    }
}
