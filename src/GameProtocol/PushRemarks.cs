/*
 * Pushes a list of Remarks along with a separate list of int tags.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PushRemarks
    {
        public List<Remarks> remarks = new List<Remarks>();
        public List<int> tag = new List<int>();
    }
}
