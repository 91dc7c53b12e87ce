/*
 * Asks for one role's achievement record inside one club.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetClubRoleAchievement_Req
    {
        public int club_id;
        public int role_id;
    }
}
