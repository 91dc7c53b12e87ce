/*
 * Protobuf record of one room for history: club and room names, blinds and ante, game type, start
 * and end times, totals for buy-in and hands, insurance score, jackpot, biggest pot and seat
 * count, plus one row per role in a list that starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RoomRecord
    {
        public int ante;
        public int bb;
        public string club_name;
        public int clubid;
        public int end_time;
        public GameType game_type;
        public string honame;
        public int insurance_score;
        public int jack_pot;
        public int max_pot;
        public int pos_num;
        public List<RoleRecordInRoom> roleinfo = new List<RoleRecordInRoom>();
        public int roomid;
        public string roomname;
        public int sb;
        public int starttime;
        public bool straddle;
        public int totalbuy;
        public int totalhand;
    }
}
