/*
 * Five names alias Texas at 0, while Omaha is 1 and OFC is 2.
 */
namespace GameProtocol
{
    public enum GameType
    {
        Texas = 0,
        TEXAS = 0,
        GAME_TEXAS = 0,
        GT_HOLDEM = 0,
        kGameTypePoker = 0,
        GAME_OMAHA = 1,
        GAME_OFC = 2,
    }
}
