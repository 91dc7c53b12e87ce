/*
 * One running room in a club, naming its builder by both id and name.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class Discover_Runing
    {
        public int builder_id;
        public string builder_name;
        public int club_id;
        public int room_id;
    }
}
