/*
 * Member list reply with one RoleInfoInClub per member, and club_id echoed beside the code.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetClubMember_Res
    {
        public int club_id;
        public int code;
        public List<RoleInfoInClub> member = new List<RoleInfoInClub>();
    }
}
