/*
 * One role's row in a room record: id, name, icon, buy-in, hands and result.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RoleRecordInRoom
    {
        public int buy;
        public int hand;
        public int icon;
        public int result;
        public int roleid;
        public string rolename;
    }
}
