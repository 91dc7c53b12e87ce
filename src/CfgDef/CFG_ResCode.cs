/*
 * One server return-code prompt; ConfResCode indexes rows by m_ID and localizes m_Msg.
 */
namespace CfgDef
{
    // 服务器返回码的提示（ResCode.json）；m_Type 1 弹框，其他飘字
    public class CFG_ResCode
    {
        public int m_ID;
        public int m_Type;
        public string m_Msg;
    }
}
