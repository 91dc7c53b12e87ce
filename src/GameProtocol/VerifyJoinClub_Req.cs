/*
 * Protobuf message about one club join application: the club, the applicant's id, name and icon,
 * the message and a time.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class VerifyJoinClub_Req
    {
        public int applyer_icon;
        public int applyer_id;
        public string applyer_name;
        public int club_id;
        public int time;
        public string verify_msg;
    }
}
