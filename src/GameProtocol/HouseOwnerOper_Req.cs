/*
 * Requests one OperTypeByHouseOwner action.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class HouseOwnerOper_Req
    {
        public OperTypeByHouseOwner oper;
    }
}
