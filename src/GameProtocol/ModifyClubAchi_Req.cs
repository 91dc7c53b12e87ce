/*
 * Sets achi_switch for one club, the same field that ClubBaseInfo carries.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ModifyClubAchi_Req
    {
        public int achi_switch;
        public int club_id;
    }
}
