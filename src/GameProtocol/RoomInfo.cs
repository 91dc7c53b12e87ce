using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RoomInfo
    {
        public RoomOptions option;
        public List<PosInfo> pos = new List<PosInfo>();
        public PotInfo potinfo;
        public List<RoleInfoInRoom> roleinfo = new List<RoleInfoInRoom>();
        public int roomid;
    }
}
