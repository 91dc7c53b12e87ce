/*
 * Exit-club reply that echoes club_id alongside the result code.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ExitClub_Res
    {
        public int club_id;
        public int code;
    }
}
