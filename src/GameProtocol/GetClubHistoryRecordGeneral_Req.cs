/*
 * Asks for a club's monthly summary records.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetClubHistoryRecordGeneral_Req
    {
        public int club_id;
    }
}
