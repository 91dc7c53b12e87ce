/*
 * A pending request shown to a room owner or club founder, holding the applicant, the room, the
 * apply message, three buy-in numbers, a result and a time.
 */
namespace CfgDef
{
    // 房主/创始人待处理的申请（m_iTaskType：1 提升带入，2 进入房间，3 加入俱乐部）
    public class CreaterTask
    {
        public int m_iTaskID;
        public int m_iTaskType;
        public int m_iRoomID;
        public string m_strRoomName;
        public int m_iRoleID;
        public string m_strRoleName;
        public int m_iRoleHead;
        public string m_strApplyMsg;
        public int m_iApplyMax;
        public int m_iCurMax;
        public int m_iCurBuy;
        public int m_iResult;
        public int m_iMsgTime;
    }
}
