/*
 * Protobuf reply to setting a remark tag: result code and tag id.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetRemarksTag_Res
    {
        public int code;
        public int tag_id;
    }
}
