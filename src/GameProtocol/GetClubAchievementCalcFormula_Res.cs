/*
 * Reply listing a club's achievement formulas along with an intro text.
 * ModifyClubAchievementCalcFormula_Req sends the same infos and intro shape.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetClubAchievementCalcFormula_Res
    {
        public int club_id;
        public int code;
        public List<ClubAchievementCalcFormula> infos = new List<ClubAchievementCalcFormula>();
        public string intro;
    }
}
