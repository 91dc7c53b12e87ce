/*
 * Request sent by ClubProtocol.SendAdvancementClubMem, naming the club, the member and the type.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AdvancementClubMem_Req
    {
        public int club_id;
        public int role_id;
        public int type;
    }
}
