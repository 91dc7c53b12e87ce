/*
 * Protobuf reply echoing which card and the show flag, plus a result code.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ShowPoker_Res
    {
        public int code;
        public bool isshow;
        public int which;
    }
}
