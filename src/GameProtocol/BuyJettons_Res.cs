/*
 * Reply echoing the amount and the position, with a code and a time.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class BuyJettons_Res
    {
        public int code;
        public int num;
        public int position;
        public int time;
    }
}
