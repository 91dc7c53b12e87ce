/*
 * Stages of a hand. GST_Flop and GS_GAME_PLAY_THREE share the value 3, and no name has the value
 * 2.
 */
namespace GameProtocol
{
    public enum GameStatus
    {
        STATUS_NONE = 0,
        GST_Shuffle = 1,
        GST_Flop = 3,
        GS_GAME_PLAY_THREE = 3,
        GST_Turn = 4,
        GST_River = 5,
        SETTLEMENT = 6,
        STATUS_RESULTS = 7,
    }
}
