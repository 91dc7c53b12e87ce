/*
 * Protobuf request with no fields, paired by name with SyncTime_Res.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SyncTime_Req
    {
    }
}
