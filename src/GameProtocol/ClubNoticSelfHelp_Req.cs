/*
 * Request carrying a club_id and an info text; club_id gets tag 1 and info gets tag 2.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ClubNoticSelfHelp_Req
    {
        public int club_id;
        public string info;
    }
}
