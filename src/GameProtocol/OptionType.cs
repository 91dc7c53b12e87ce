/*
 * Seat and room options numbered 1 to 4; the value 0 is unnamed.
 */
namespace GameProtocol
{
    public enum OptionType
    {
        LEAVE_ROOM = 1,
        STAND_UP = 2,
        KEEP_SEAT = 3,
        CANCEL_KEEP_SEAT = 4,
    }
}
