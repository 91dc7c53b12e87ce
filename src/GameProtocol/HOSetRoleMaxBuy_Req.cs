/*
 * Requests a new_maxbuy limit for the given role_id.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class HOSetRoleMaxBuy_Req
    {
        public int new_maxbuy;
        public int role_id;
    }
}
