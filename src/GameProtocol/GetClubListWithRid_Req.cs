/*
 * Asks for the clubs linked to the given role_id.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetClubListWithRid_Req
    {
        public int role_id;
    }
}
