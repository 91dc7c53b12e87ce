/*
 * Reply holding a single ClubAchievementInfo in the plural-named infos, plus role_id.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetClubRoleAchievement_Res
    {
        public int code;
        public ClubAchievementInfo infos;
        public int role_id;
    }
}
