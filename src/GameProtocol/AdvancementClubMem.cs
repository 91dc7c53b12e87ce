/*
 * Protobuf message carrying a club id, a time and a type value.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AdvancementClubMem
    {
        public int club_id;
        public int time;
        public int type;
    }
}
