/*
 * Notice of an owner action, given as one OperTypeByHouseOwner value.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class HouseOwnerOper
    {
        public OperTypeByHouseOwner oper;
    }
}
