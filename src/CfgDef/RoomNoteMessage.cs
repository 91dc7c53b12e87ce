/*
 * Plain data for a room note: a type, a room id and name, info and result text, a new maximum and
 * a time.
 */
namespace CfgDef
{
    // 牌局消息
    public class RoomNoteMessage
    {
        public int m_iMessageType;
        public int m_iRommid;
        public string m_strRoomName;
        public string m_strInfo;
        public string m_strResult;
        public int m_iNewMax;
        public int m_iMsgTime;
    }
}
