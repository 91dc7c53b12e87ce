/*
 * Carries the club_id and the club_name to apply.
 */
using ProtoBuf;

namespace GameProtocol
{
    // 修改俱乐部名字
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ModifyClubName_Req
    {
        public int club_id;
        public string club_name;
    }
}
