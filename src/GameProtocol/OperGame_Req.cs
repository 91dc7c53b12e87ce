/*
 * Sends an OperType action together with its num value.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class OperGame_Req
    {
        public int num;
        public OperType type;
    }
}
