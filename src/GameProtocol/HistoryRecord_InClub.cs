/*
 * One past game in a club's history. Its 64-bit id has the same type as GetGameRecord_Req.game_id,
 * and game_type uses GameType.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class HistoryRecord_InClub
    {
        public int bb;
        public int duration;
        public GameType game_type;
        public int hands;
        public int icon;
        public long id;
        public string room_name;
        public int sb;
        public int time;
    }
}
