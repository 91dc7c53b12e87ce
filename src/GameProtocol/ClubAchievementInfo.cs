/*
 * Per-member achievement record for a club, holding totals, hands, a start time and nested gain
 * and modify details. protobuf-net numbers its public fields by name in alphabetical order from 1.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ClubAchievementInfo
    {
        public int achievements;
        public ClubAchievementGainInfo gainInfo;
        public int hands;
        public ClubAchievementModifyInfo modifyInfo;
        public int modify_achievements;
        public int role_id;
        public int start_time;
    }
}
