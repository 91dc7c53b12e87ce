/*
 * Pairs a count with an achievements value for each of eight kinds, from hands to royals. The
 * fields are declared in pairs, but ImplicitFields.AllPublic numbers them by name order. Moving a
 * line therefore changes nothing on the wire, while renaming one does.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ClubAchievementGainInfo
    {
        public int hands;
        public int hand_achievements;
        public int tyrants;
        public int tyrant_achievements;
        public int bigfishs;
        public int bigfish_achievements;
        public int sharks;
        public int shark_achievements;
        public int workers;
        public int worker_achievements;
        public int four_kinds;
        public int four_kind_achievements;
        public int straights;
        public int straight_achievements;
        public int royals;
        public int royal_achievements;
    }
}
