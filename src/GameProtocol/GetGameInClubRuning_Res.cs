/*
 * Reply listing one Discover_Runing entry per running room; the list is empty when there are none.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetGameInClubRuning_Res
    {
        public int code;
        public List<Discover_Runing> info_runing = new List<Discover_Runing>();
    }
}
