/*
 * Holds only a code; ChatManager.OnChatInClubRes never reads it and just redraws.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ChatInClub_Res
    {
        public int code;
    }
}
