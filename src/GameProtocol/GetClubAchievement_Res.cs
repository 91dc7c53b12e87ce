/*
 * Reply with one ClubAchievementInfo per entry in infos. When there are no entries the list is
 * empty, not null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetClubAchievement_Res
    {
        public int club_id;
        public int code;
        public List<ClubAchievementInfo> infos = new List<ClubAchievementInfo>();
    }
}
