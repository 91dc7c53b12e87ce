/*
 * Protobuf message that bundles a role's id with its base profile, exploits and treasure
 * sub-messages.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RoleInfo
    {
        public RoleBaseInfo rolebaseinfo;
        public RoleExploits roleexploits;
        public int roleid;
        public RoleTreasure roletreasure;
    }
}
