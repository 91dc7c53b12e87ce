/*
 * Club roles start at 1, not 0, and several names alias each value. An unset field reads as 0,
 * which names no role.
 */
namespace GameProtocol
{
    public enum MemberCharacter
    {
        member_founder = 1,
        Founder = 1,
        Creator = 1,
        HOST = 1,
        member_vice = 2,
        Manager = 2,
        MANAGER = 2,
        Administrator = 2,
        member_normal = 3,
        Normal = 3,
        MEMBER = 3,
        Member = 3,
        MEMBER_CHARACTER_GOLD_PLAYER = 4,
        MEMBER_CHARACTER_STAR_PLAYER = 5,
    }
}
