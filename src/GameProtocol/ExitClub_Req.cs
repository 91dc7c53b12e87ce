/*
 * Request to leave a club, where type is a plain int rather than an enum.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ExitClub_Req
    {
        public int club_id;
        public int type;
    }
}
