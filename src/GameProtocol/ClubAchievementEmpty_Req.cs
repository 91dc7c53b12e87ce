/*
 * Request that carries only the club id.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ClubAchievementEmpty_Req
    {
        public int club_id;
    }
}
