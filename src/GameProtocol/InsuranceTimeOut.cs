/*
 * Empty message; receiving it is the whole signal.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InsuranceTimeOut
    {
    }
}
