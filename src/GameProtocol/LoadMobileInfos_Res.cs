/*
 * Empty reply; only its arrival carries meaning.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LoadMobileInfos_Res
    {
    }
}
