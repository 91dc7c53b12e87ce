/*
 * Reply with a result code and a ClubBaseInfo.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ModifyClubInfo_Res
    {
        public ClubBaseInfo clubinfo;
        public int code;
    }
}
