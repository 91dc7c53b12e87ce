/*
 * Reply listing HistoryRecord_InClub entries. The record list is created up front and so is never
 * null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetClubHistoryRecord_Res
    {
        public int code;
        public List<HistoryRecord_InClub> record = new List<HistoryRecord_InClub>();
    }
}
