/*
 * Join reply with a code, extra text, a time and the club's ClubBaseInfo.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ApplyClub_Res
    {
        public ClubBaseInfo clubinfo;
        public int code;
        public string extinfo;
        public int time;
    }
}
