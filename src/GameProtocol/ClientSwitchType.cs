/*
 * Client switch kinds, numbered 0 to 4 in the order they are declared.
 */
namespace GameProtocol
{
    public enum ClientSwitchType
    {
        ClientSwitchType_UISystem = 0,
        CLIENT_SWITCH_TYPE_F2BREAK = 1,
        CST_WECHAT_PAY = 2,
        NEEDGROOMCARD = 3,
        SWITCH_VIP = 4,
    }
}
