/*
 * Seat states from 0 to 2; PS_NOSEE at 0 is also what an unset field reads as.
 */
namespace GameProtocol
{
    public enum PosStatus
    {
        PS_NOSEE = 0,
        PosState_GameOver = 1,
        PosState_Play = 2,
    }
}
