/*
 * Reply that echoes the requested oper along with a result code.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class HouseOwnerOper_Res
    {
        public int code;
        public OperTypeByHouseOwner oper;
    }
}
