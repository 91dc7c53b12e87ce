/*
 * Asks for the achievement formulas of one club.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetClubAchievementCalcFormula_Req
    {
        public int club_id;
    }
}
