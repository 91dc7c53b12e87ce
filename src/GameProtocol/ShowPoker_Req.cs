/*
 * Protobuf request to show or hide the card picked by which.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ShowPoker_Req
    {
        public bool isshow;
        public int which;
    }
}
