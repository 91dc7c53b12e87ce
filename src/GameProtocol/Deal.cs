/*
 * Dealt cards as a list of ints, plus the requesting role, a time and a type value.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class Deal
    {
        public List<int> card = new List<int>();
        public int req_role_id;
        public int time;
        public int type;
    }
}
