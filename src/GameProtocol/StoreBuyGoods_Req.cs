/*
 * Protobuf request to buy store goods goods_id for the club club_id.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class StoreBuyGoods_Req
    {
        public int club_id;
        public int goods_id;
    }
}
