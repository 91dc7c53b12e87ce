/*
 * Protobuf message for one role in a room; PlayerDeskInfo reads its id, name and jetton to draw a
 * seat.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RoleInfoInRoom
    {
        public int ban;
        public int icon;
        public int id;
        public int jetton;
        public int maxbuy;
        public string name;
        public int position;
        public RoleWhere role_where;
        public int total;
    }
}
