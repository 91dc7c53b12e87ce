/*
 * Chat kinds; only ChatType_Action, with value 0, is defined.
 */
namespace GameProtocol
{
    public enum ChatType
    {
        ChatType_Action = 0,
    }
}
