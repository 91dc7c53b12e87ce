/*
 * Protobuf reply carrying only a result code for a role-info change.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetRoleInfo_Res
    {
        public int code;
    }
}
