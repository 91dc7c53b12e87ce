/*
 * ImplicitFields.AllPublic numbers the fields in alphabetical order of their names (applyer_id,
 * code, room_id), so renaming a field changes its tag.
 */
using ProtoBuf;

namespace GameProtocol
{
    // 房主对 ApplyEnterRoom_Req 的回复：code 0 同意，其他为拒绝
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ApplyEnterRoom_Res
    {
        public int applyer_id;
        public int code;
        public int room_id;
    }
}
