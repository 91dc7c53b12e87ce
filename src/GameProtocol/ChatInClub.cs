/*
 * Chat line pushed by the club server; ChatManager.ToChatMsg copies it and replaces a zero time
 * with the server time.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ChatInClub
    {
        public int club_id;
        public string msg;
        public int role_id;
        public int time;
        public int type;
    }
}
