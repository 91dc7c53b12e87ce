/*
 * Round outcome: banker win is 0, player win is 1 and tie is 2.
 */
namespace GameProtocol
{
    public enum JIN_E_TYPE
    {
        BANKER_WIN = 0,
        PLAYER_WIN = 1,
        TIE = 2,
    }
}
