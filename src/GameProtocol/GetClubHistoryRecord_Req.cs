/*
 * Asks for a club's list of past game records.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetClubHistoryRecord_Req
    {
        public int club_id;
    }
}
