/*
 * Built by ClubProtocol.SendChatInClub; the sender's id is not part of the request.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ChatInClub_Req
    {
        public int club_id;
        public string msg;
        public int type;
    }
}
