/*
 * Core club description shared by the create, lookup, list and modify replies. Tags follow field
 * names alphabetically: achi_switch is 1, club_city 2, club_icon 3, club_id 4. Renaming or adding
 * a field can therefore shift every later tag.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ClubBaseInfo
    {
        public int achi_switch;
        public int club_city;
        public int club_icon;
        public int club_id;
        public int club_lvl;
        public string club_name;
        public int create_switch;
        public int create_time;
        public int expire_date;
        public int founder_icon;
        public int founder_id;
        public string founder_name;
        public string intro;
        public int num;
    }
}
