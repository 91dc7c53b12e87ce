/*
 * Holds card ints and pot ints in two separate lists, each created up front so neither is null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PotInfo
    {
        public List<int> card = new List<int>();
        public List<int> pot = new List<int>();
    }
}
