/*
 * Request with an amount and a seat position.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class BuyJettons_Req
    {
        public int num;
        public int position;
    }
}
