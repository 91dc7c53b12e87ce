/*
 * Wraps a member's achievement modify events. The list starts empty, so readers get an empty list
 * rather than null when no events arrive.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ClubAchievementModifyInfo
    {
        public List<ClubAchievementModifyEventInfo> events = new List<ClubAchievementModifyEventInfo>();
    }
}
