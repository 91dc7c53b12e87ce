/*
 * Protobuf message with a room's settings: name, game type, ante, small_buy and the straddle,
 * GPS-limit, stranger and voice switches.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RoomOptions
    {
        public int ante;
        public GameType game_type;
        public bool gps_limit;
        public string name;
        public int para_id;
        public int small_buy;
        public bool straddle;
        public bool stranger;
        public bool voice;
    }
}
