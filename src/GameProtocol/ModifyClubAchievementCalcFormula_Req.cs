/*
 * Sends a club's full formula list and intro, the same shape that
 * GetClubAchievementCalcFormula_Res returns.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ModifyClubAchievementCalcFormula_Req
    {
        public int club_id;
        public List<ClubAchievementCalcFormula> infos = new List<ClubAchievementCalcFormula>();
        public string intro;
    }
}
