/*
 * Chat history reply; chat holds ChatInClub entries, and the message has no result code.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetHistoryChatInClub_Res
    {
        public List<ChatInClub> chat = new List<ChatInClub>();
        public int club_id;
    }
}
