/*
 * Protobuf message with a role's public profile: name, icon, sex, city, description and creation
 * time.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RoleBaseInfo
    {
        public int city;
        public int create_time;
        public string desc;
        public int icon;
        public string name;
        public int roleid;
        public bool sex;
    }
}
