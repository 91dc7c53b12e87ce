/*
 * Edits the city, create_switch and intro of club_id. Name and icon are not part of this request.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ModifyClubInfo_Req
    {
        public int club_city;
        public int club_id;
        public int create_switch;
        public string intro;
    }
}
