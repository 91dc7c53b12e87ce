/*
 * Asks for the member list of one club.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetClubMember_Req
    {
        public int club_id;
    }
}
