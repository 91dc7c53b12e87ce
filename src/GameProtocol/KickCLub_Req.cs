/*
 * Requests the removal of role_id from club_id.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class KickCLub_Req
    {
        public int club_id;
        public int role_id;
    }
}
