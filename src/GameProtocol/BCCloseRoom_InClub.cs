/*
 * Broadcast that names only a room id.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class BCCloseRoom_InClub
    {
        public int room_id;
    }
}
