/*
 * Protobuf notice that the seat pos showed cards, with up to four card values and a time.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ShowPoker
    {
        public int pos;
        public int time;
        public int value1;
        public int value2;
        public int value3;
        public int value4;
    }
}
