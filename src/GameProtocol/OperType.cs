/*
 * Player actions numbered from 1. AddRaise aliases Oper_RAISE at 3, and 0 names nothing.
 */
namespace GameProtocol
{
    public enum OperType
    {
        Oper_CHECK = 1,
        Oper_CALL = 2,
        Oper_RAISE = 3,
        AddRaise = 3,
        Oper_ALLIN = 4,
        Oper_FOLD = 5,
    }
}
