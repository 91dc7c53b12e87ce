/*
 * Asks for all member achievement records of one club.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetClubAchievement_Req
    {
        public int club_id;
    }
}
