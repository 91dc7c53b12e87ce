/*
 * Asks which rooms are currently running in a club.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetGameInClubRuning_Req
    {
        public int club_id;
    }
}
