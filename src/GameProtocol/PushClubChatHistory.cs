/*
 * Pushed list of ClubChatHistoryR entries, each pairing a club with its num.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PushClubChatHistory
    {
        public List<ClubChatHistoryR> history = new List<ClubChatHistoryR>();
    }
}
