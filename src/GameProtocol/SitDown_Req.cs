/*
 * Protobuf request to sit at seat pos, sending the player's GPS coordinates.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SitDown_Req
    {
        public PositionCoord gps;
        public int pos;
    }
}
