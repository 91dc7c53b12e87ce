/*
 * Protobuf notice that a rub begins: result code, the role, the card and an end time.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RubBegin
    {
        public int code;
        public int end_time;
        public int rub_card;
        public int rub_role_id;
    }
}
