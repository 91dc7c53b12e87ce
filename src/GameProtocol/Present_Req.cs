/*
 * Names the club_id, the target role_id and the num to give.
 */
using ProtoBuf;

namespace GameProtocol
{
    // 赠送金币给另一玩家
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class Present_Req
    {
        public int club_id;
        public int num;
        public int role_id;
    }
}
