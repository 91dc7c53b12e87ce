/*
 * Join request sent by ClubProtocol.SendApplyClub, carrying the applicant's verify message.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ApplyClub_Req
    {
        public int club_id;
        public string verify_msg;
    }
}
