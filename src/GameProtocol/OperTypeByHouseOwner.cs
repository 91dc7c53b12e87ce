/*
 * Owner actions numbered 1 to 8. Pause and resume, ban and allow chat, and lock and unlock form
 * opposite pairs.
 */
namespace GameProtocol
{
    public enum OperTypeByHouseOwner
    {
        START = 1,
        PAUSE = 2,
        RESUME = 3,
        DISMISS = 4,
        BAN_CHAT = 5,
        ALLOW_CHAT = 6,
        LOCK_ROOM = 7,
        UNLOCK_ROOM = 8,
    }
}
