/*
 * In-hand status values; 0 has no name, and PlayerItem treats it as not dealt in.
 */
namespace GameProtocol
{
    public enum RoleStatus
    {
        RS_GAME_PLAY = 1,
        RoleStatus_Allin = 2,
        FOLD = 3,
    }
}
