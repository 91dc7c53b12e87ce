/*
 * Request that names only the new maximum buy-in asked for.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ApplyMaxBuy_Req
    {
        public int newMax;
    }
}
