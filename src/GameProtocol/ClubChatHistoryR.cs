/*
 * One club entry in a pushed chat history list, pairing club_id with num.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ClubChatHistoryR
    {
        public int club_id;
        public int num;
    }
}
