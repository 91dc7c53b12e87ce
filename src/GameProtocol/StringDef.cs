/*
 * Ids for client text: a hint, club join and share prompts and results, a hands label, a
 * wait-for-server message, and seven weekday names numbered 8 through 14.
 */
namespace GameProtocol
{
    public enum StringDef
    {
        STR_HINT = 0,
        STR_CLUB_JOIN = 1,
        STR_CLUB_SHARE = 2,
        STR_CLUB_SHARE_SUCCESS = 3,
        STR_CLUB_IN_THIS_CLUB = 4,
        STR_CLUB_IS_SHAER = 5,
        STR_HANDS_SHOU = 6,
        STR_HAND_RECORD_WAITING_SERVER_REPLY = 7,
        STR_RIHUI_WEEKDAY1 = 8,
        STR_RIHUI_WEEKDAY2 = 9,
        STR_RIHUI_WEEKDAY3 = 10,
        STR_RIHUI_WEEKDAY4 = 11,
        STR_RIHUI_WEEKDAY5 = 12,
        STR_RIHUI_WEEKDAY6 = 13,
        STR_RIHUI_WEEKDAY7 = 14,
    }
}
