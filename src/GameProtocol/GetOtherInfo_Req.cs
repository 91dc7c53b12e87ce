/*
 * Asks for another player's info by roleid.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetOtherInfo_Req
    {
        public int roleid;
    }
}
