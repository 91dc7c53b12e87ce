/*
 * One club operation message listed in ClubOptMsgNotice, with sender name, icon, text, result and
 * time. It carries two role fields and a ClubOptMsgType.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ClubOptMsg
    {
        public int icon;
        public string msg;
        public string name;
        public int opt_role_id;
        public int result;
        public int role_id;
        public int time;
        public ClubOptMsgType type;
    }
}
