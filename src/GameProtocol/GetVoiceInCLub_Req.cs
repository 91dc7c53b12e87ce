/*
 * Asks for a voice item in a club, identified by role_id and time.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetVoiceInCLub_Req
    {
        public int club_id;
        public int role_id;
        public int time;
    }
}
