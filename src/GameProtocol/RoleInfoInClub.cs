/*
 * Protobuf message describing one member inside a club: id, name, icon, sex, city, description,
 * vip level, gold, hands and the achis and exts counters, last login time and member character.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RoleInfoInClub
    {
        public int achis;
        public MemberCharacter character;
        public string desc;
        public int exts;
        public int gold;
        public int hands;
        public int icon_id;
        public int last_login_t;
        public int role_city;
        public int role_id;
        public string role_name;
        public bool sex;
        public int vip;
    }
}
