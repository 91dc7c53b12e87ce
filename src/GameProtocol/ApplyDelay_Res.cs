/*
 * Reply holding a result code and a timeout value.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ApplyDelay_Res
    {
        public int code;
        public int timeout;
    }
}
