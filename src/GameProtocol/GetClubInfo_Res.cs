/*
 * Reply with a result code and a ClubBaseInfo.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetClubInfo_Res
    {
        public int code;
        public ClubBaseInfo info;
    }
}
