/*
 * Protobuf message carrying only a result code for a club join check.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class VerifyJoinClub
    {
        public int code;
    }
}
