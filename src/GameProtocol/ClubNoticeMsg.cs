/*
 * A single club notification. Its type field holds a ClubNoticeType value, and any int field that
 * was not sent reads back as 0.
 */
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ClubNoticeMsg
    {
        public int club_id;
        public string club_name;
        public string extinfo;
        public string notification;
        public int result;
        public int time;
        public ClubNoticeType type;
    }
}
