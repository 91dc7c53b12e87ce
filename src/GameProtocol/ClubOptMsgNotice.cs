/*
 * Batch of operation messages for one club. The list is created up front, so it is never null
 * after deserializing.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ClubOptMsgNotice
    {
        public int club_id;
        public List<ClubOptMsg> opt_msg = new List<ClubOptMsg>();
    }
}
