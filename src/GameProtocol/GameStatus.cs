namespace GameProtocol
{
    public enum GameStatus
    {
        STATUS_NONE = 0,
        GST_Shuffle = 1,
        GST_Flop = 3,
        GS_GAME_PLAY_THREE = 3,
        SETTLEMENT = 6,
        STATUS_RESULTS = 7,
    }
}
