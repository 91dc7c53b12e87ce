/*
 * Sends the chosen outs as a list of ints; the list is never null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InsuranceChangeOuts
    {
        public List<int> lst_outs = new List<int>();
    }
}
