/*
 * Reply holding only a result code for ClubNoticSelfHelp_Req.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ClubNoticSelfHelp_Res
    {
        public int code;
    }
}
