/*
 * Club info change that includes name and icon. ModifyClubInfo_Req carries the same fields except
 * these two.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ModifyClubInfo
    {
        public int club_city;
        public int club_icon;
        public int club_id;
        public string club_name;
        public int create_switch;
        public string intro;
    }
}
