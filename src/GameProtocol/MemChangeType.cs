/*
 * Member change kinds numbered 0 to 6. These integers are the wire values, so they must stay
 * fixed.
 */
namespace GameProtocol
{
    public enum MemChangeType
    {
        member_join = 0,
        member_outof = 1,
        remove_member = 2,
        founder_dismiss = 3,
        change_message = 4,
        leve_change_honor = 5,
        dump_honor = 6,
    }
}
