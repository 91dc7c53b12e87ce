/*
 * Location given as float latitude, longitude and height.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PositionCoord
    {
        public float height;
        public float latitude;
        public float longitude;
    }
}
