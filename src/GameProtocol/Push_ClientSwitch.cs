/*
 * Pushes client switch changes as two lists. Repeated fields keep their order on the wire, which
 * keeps each type paired with its state.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class Push_ClientSwitch
    {
        // 开关及其状态，两表一一对应；没有列出的开关保持原状态
        public List<ClientSwitchType> switch_type = new List<ClientSwitchType>();
        public List<bool> switch_open = new List<bool>();
    }
}
