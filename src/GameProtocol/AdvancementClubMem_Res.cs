/*
 * Reply echoing the club, the member and the type, with a result code added.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AdvancementClubMem_Res
    {
        public int club_id;
        public int code;
        public int role_id;
        public int type;
    }
}
