/*
 * Reply that echoes the club and role ids and returns that role's ClubAchievementInfo.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ModifyClubRoleAchievement_Res
    {
        public int club_id;
        public int code;
        public ClubAchievementInfo infos;
        public int role_id;
    }
}
