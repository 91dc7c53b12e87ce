/*
 * Request to create a club with a name, a city and an icon.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateClub_Req
    {
        public int club_city;
        public int club_icon;
        public string club_name;
    }
}
