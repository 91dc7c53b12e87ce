/*
 * Asks for the base info of one club by club_id.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetClubInfo_Req
    {
        public int club_id;
    }
}
