/*
 * Asks to enter a room identified only by its invitation_code.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EnterRoom_Req
    {
        public int invitation_code;
    }
}
