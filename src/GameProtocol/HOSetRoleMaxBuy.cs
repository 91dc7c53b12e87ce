/*
 * Notice of a changed maximum buy value, carried in new_maxbuy.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class HOSetRoleMaxBuy
    {
        public int new_maxbuy;
    }
}
