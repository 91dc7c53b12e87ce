/*
 * Protobuf reply to a store purchase: result code, the goods and the club, and the club's level
 * and level date.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class StoreBuyGoods_Res
    {
        public int club_id;
        public int club_lvl;
        public int club_lvl_date;
        public int code;
        public int goods_id;
    }
}
