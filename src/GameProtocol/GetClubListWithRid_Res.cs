/*
 * Reply listing ClubBaseInfo entries. clubinfo sorts before code by name, so clubinfo takes tag 1.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetClubListWithRid_Res
    {
        public List<ClubBaseInfo> clubinfo = new List<ClubBaseInfo>();
        public int code;
    }
}
