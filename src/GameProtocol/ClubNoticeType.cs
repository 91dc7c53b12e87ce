/*
 * Kinds of club notice used in ClubNoticeMsg.type. These integers are what goes on the wire, so
 * existing numbers must not change.
 */
namespace GameProtocol
{
    public enum ClubNoticeType
    {
        ntc_type_join_club = 0,
        ntc_type_member_upgrade = 1,
        ntc_type_be_removed = 2,
        ntc_type_founder_dismiss = 3,
        ClubNoticeType_CareerReward = 4,
        ntc_type_share_club = 5,
    }
}
