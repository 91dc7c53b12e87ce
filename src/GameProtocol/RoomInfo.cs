/*
 * Protobuf snapshot of a room: owner, club, options, game and room status, the acting seat and its
 * end time, the pot, and seat and role lists, which start empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RoomInfo
    {
        public int club_id;
        public GameStatus game_status;
        public int oper_endtime;
        public int oper_pos;
        public RoomOptions option;
        public int owner_id;
        public List<PosInfo> pos = new List<PosInfo>();
        public PotInfo potinfo;
        public List<RoleInfoInRoom> roleinfo = new List<RoleInfoInRoom>();
        public int room_status;
        public int roomid;
    }
}
