/*
 * Reply listing ClubRecordGeneral rows, each of which carries its own year and month.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetClubHistoryRecordGeneral_Res
    {
        public int code;
        public List<ClubRecordGeneral> info = new List<ClubRecordGeneral>();
    }
}
