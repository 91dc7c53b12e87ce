/*
 * One entry in a member's achievement modify history, with a count, a time and an is_empty_time
 * flag.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ClubAchievementModifyEventInfo
    {
        public int is_empty_time;
        public int modify_count;
        public int modify_time;
    }
}
