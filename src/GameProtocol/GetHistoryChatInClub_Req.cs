/*
 * Asks for the stored chat history of a club.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetHistoryChatInClub_Req
    {
        public int club_id;
    }
}
