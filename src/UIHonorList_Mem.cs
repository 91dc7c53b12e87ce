/*
 * Fills one row of the club honor list from a ClubHonorInfo and opens that member's honor details
 * when its button is pressed. init writes name, rank, hands and honor count into labels and colors
 * the row for the local player or for others. For administrators and creators it swaps the rank
 * label for a role icon. It keeps the entry in m_Info, which BtnHonorDetails reads, so init must
 * run with a non-null entry before the button is used.
 */
using UnityEngine;

public class UIHonorList_Mem : MonoBehaviour
{
    /// <summary>
    /// Text color used with the background marker on the local player's own row; OtherColor is used
    /// for every other row.
    /// </summary>
    private static readonly Color SelfColor = new Color(0.8862745f, 0.7607843f, 0.33333334f);
    private static readonly Color OtherColor = new Color(0.5294118f, 0.5294118f, 0.5294118f);
    /// <summary>
    /// Applied to the column matching the active sort when column highlighting is requested.
    /// </summary>
    private static readonly Color SortedColumnColor = new Color(1f, 1f, 1f);

    public UILabel ul_Rank;
    public UISprite ul_CharacterIcon;
    public UILabel ul_MemName;
    public UILabel ul_ClubHands;
    public UILabel ul_HonorNum;
    public UISprite us_Bg;
    public UIPortraitComponent Portrait;

    private CfgDef.ClubHonorInfo m_Info;

    public void init(CfgDef.ClubHonorInfo info, bool IsSearch = true, bool isQFStorColor = false, UIHonorList.HonorSortEnum tHonorSort = UIHonorList.HonorSortEnum.HonorNumDes, bool IsMe = true)
    {
        // A null entry leaves the row showing whatever it held before.
        if (info == null)
        {
            return;
        }

        m_Info = info;

        string remarkName = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(info.m_id);
        // A friend remark name, when set, replaces the member's own name.
        ul_MemName.text = !string.IsNullOrEmpty(remarkName) ? remarkName : info.m_strName;

        ul_Rank.text = info.m_iCurActualRank.ToString();
        // Outside search, or for a row passed with IsMe false, the rank is hidden as a dash when
        // m_iCurIsShowRank is false.
        if (!IsSearch || !IsMe)
        {
            ul_Rank.text = info.m_iCurIsShowRank ? ul_Rank.text : "-";
        }

        ul_ClubHands.text = info.m_iCurHands.ToString();
        ul_HonorNum.text = info.m_iCurHonorNum.ToString();

        if (Portrait)
        {
            Portrait.SetPortrait(info.m_icon, true);
        }

        if (info.m_id == AvatarUtility.GetPlayerID())
        {
            us_Bg.gameObject.SetActive(true);
            SetTextColor(SelfColor);
        }
        else
        {
            us_Bg.gameObject.SetActive(false);
            SetTextColor(OtherColor);

            // Highlighting is set after SetTextColor so it overrides OtherColor for that one
            // column. The local player's row is never highlighted.
            if (isQFStorColor)
            {
                if (tHonorSort == UIHonorList.HonorSortEnum.ClubHandsAsc || tHonorSort == UIHonorList.HonorSortEnum.ClubHandsDes)
                {
                    ul_ClubHands.color = SortedColumnColor;
                }
                else if (tHonorSort == UIHonorList.HonorSortEnum.HonorNumAsc || tHonorSort == UIHonorList.HonorSortEnum.HonorNumDes)
                {
                    ul_HonorNum.color = SortedColumnColor;
                }
            }
        }

        GameProtocol.RoleInfoInClub member = ClubManager.Instance.GetClubMember(ClubUtility.SelectClubID, m_Info.m_id);
        // If the player is not found in the selected club, the role icon and rank visibility stay
        // as a previous init left them.
        if (member == null)
        {
            return;
        }

        // Plain members show the numeric rank. Administrators and creators hide it and show an
        // icon chosen by sprite name.
        if (member.character == GameProtocol.MemberCharacter.Member)
        {
            ul_CharacterIcon.gameObject.SetActive(false);
            ul_Rank.gameObject.SetActive(true);
        }
        else if (member.character == GameProtocol.MemberCharacter.Administrator)
        {
            ul_CharacterIcon.gameObject.SetActive(true);
            ul_CharacterIcon.spriteName = "administrator";
            ul_Rank.gameObject.SetActive(false);
        }
        else if (member.character == GameProtocol.MemberCharacter.Creator)
        {
            ul_CharacterIcon.gameObject.SetActive(true);
            ul_CharacterIcon.spriteName = "creator";
            ul_Rank.gameObject.SetActive(false);
        }
    }

    private void SetTextColor(Color color)
    {
        ul_Rank.color = color;
        ul_MemName.color = color;
        ul_ClubHands.color = color;
        ul_HonorNum.color = color;
    }

    public void BtnHonorDetails()
    {
        GameProtocol.ClubAchievementInfo honor = ClubManager.Instance.GetClubMemberHonor(ClubUtility.SelectClubID, m_Info.m_id);
        // Missing honor data for this member in the selected club shows a localized error instead
        // of opening the form.
        if (honor == null)
        {
            HUDInfo.ShowErrorMsg(StringUtility.Localize(30040066, "该成员已离开俱乐部"));
            return;
        }

        UIHonorDetails details = UIFormManager.OpenForm<UIHonorDetails>(UILayerType.LATER_UP, UIForm.ShowHideDirection.right_in, UIForm.ShowHideDirection.none, UIAnchorType.CENTER, true, null, true, null);
        if (details != null)
        {
            details.InitData(honor, m_Info.m_id);
        }
    }
}
