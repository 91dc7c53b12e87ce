/*
 * Create-club reply with a result code plus a ClubBaseInfo.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateClub_Res
    {
        public ClubBaseInfo clubinfo;
        public int code;
    }
}
