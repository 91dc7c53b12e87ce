/*
 * Protobuf message carrying a single career level.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AwardCareerReward
    {
        public int career_lvl;
    }
}
