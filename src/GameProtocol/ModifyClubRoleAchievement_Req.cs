/*
 * Applies a modifys value to one role's achievements in a club.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ModifyClubRoleAchievement_Req
    {
        public int club_id;
        public int modifys;
        public int role_id;
    }
}
