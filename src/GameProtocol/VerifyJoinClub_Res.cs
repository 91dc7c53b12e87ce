/*
 * Protobuf reply on a club join application: applicant, club, result code and extra info.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class VerifyJoinClub_Res
    {
        public int applyer_id;
        public int club_id;
        public int code;
        public string extinfo;
    }
}
