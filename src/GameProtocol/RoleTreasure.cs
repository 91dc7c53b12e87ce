/*
 * Protobuf message with a role's diamond and gold, plus vip level and vip date.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RoleTreasure
    {
        public int diamond;
        public int gold;
        public int vip;
        public int vip_date;
    }
}
