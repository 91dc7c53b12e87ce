/*
 * Protobuf message of integers: the blinds bb and sb, a hands count, and eight *_achievements
 * values. With ImplicitFields.AllPublic the tag numbers follow name order, so renaming a field
 * shifts them.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ClubAchievementCalcFormula
    {
        public int bb;
        public int bigfish_achievements;
        public int four_kind_achievements;
        public int hand_achievements;
        public int hands;
        public int royal_achievements;
        public int sb;
        public int shark_achievements;
        public int straight_achievements;
        public int tyrant_achievements;
        public int worker_achievements;
    }
}
