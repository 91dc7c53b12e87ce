/*
 * Reply echoing the club id, with a result code.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ClubAchievementEmpty_Res
    {
        public int club_id;
        public int code;
    }
}
