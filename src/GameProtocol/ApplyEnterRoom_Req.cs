/*
 * Request to enter a room, naming the applicant and the room, each by id and by name.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ApplyEnterRoom_Req
    {
        public int applyer_id;
        public string applyer_name;
        public int room_id;
        public string room_name;
    }
}
