/*
 * Settlement broadcast: a hand number, an insurance result, a time and a list of SettltNode. The
 * list starts empty, so a message without entries still gives a usable list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class BroadcastSettle
    {
        public int hand_num;
        public int insurance_result;
        public List<SettltNode> result = new List<SettltNode>();
        public int time;
    }
}
