/*
 * Fills one row of a club member list from a RoleInfoInClub and handles that row's buttons. init
 * writes the name (friend remark first), the remark tag colour, rank, hands, last-login text, role
 * badge and sort highlight. FounderAdminShow and ManagerAdminShow then choose which action buttons
 * the row offers. Every button handler reads the RoleInfo stored by init, so init must run first:
 * btnMemberInfo opens the detail form, btnUp_Down sends a promote or demote request, and btnKick
 * checks running tables before asking for confirmation, whose answer arrives in OnKick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameProtocol;

public class UIClub_MemberInfo : MonoBehaviour
{
    public GameObject Target;
    /// <summary>
    /// Member this row shows. It is set by init and read by every button handler, so it is null
    /// until init runs.
    /// </summary>
    public RoleInfoInClub RoleInfo;
    /// <summary>
    /// 排名/等级
    /// </summary>
    public UILabel ul_Rank, ul_Hands, ul_Name;
    public GameObject goOperation, goUpDownUs, goKickUs, goAdminTag;
    public UILabel ul_TimeText;
    public UISprite us_Tag;

    //头像图片
    public UIPortraitComponent Portrait;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// tRank is only printed. isQFStorColor together with tMemSort decides whether the hands label
    /// or the login-time label is highlighted.
    /// </summary>
    public void init(RoleInfoInClub _roleInfo, int tRank = 0, bool isQFStorColor = false, UIClub_Member.MemSortEnum tMemSort = UIClub_Member.MemSortEnum.ClubHandsDes)
    {
        RoleInfo = _roleInfo;
        //优先显示备注的名称
        string strRemarkName = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(RoleInfo.role_id);
        if (!string.IsNullOrEmpty(strRemarkName))
        {
            ul_Name.text = strRemarkName;
        }
        else
        {
            ul_Name.text = _roleInfo.role_name;
        }

        // The label is first set to resize freely so ProcessText measures the full name width. A
        // name 200 or wider is then capped at 200 and shrunk to fit; a narrower one keeps its
        // natural width.
        ul_Name.overflowMethod = UILabel.Overflow.ResizeFreely;
        ul_Name.ProcessText();
        if (ul_Name.width >= 200)
        {
            ul_Name.overflowMethod = UILabel.Overflow.ShrinkContent;
            ul_Name.width = 200;
        }
        else
        {
            ul_Name.overflowMethod = UILabel.Overflow.ResizeFreely;
        }

        ul_Name.ProcessText();

        // The tag sits just right of the name. With the name at x 10, width 120 and a tag 30 wide,
        // the tag goes to 10 + 120 + 15 = 145. It uses the width after the cap above, so it must
        // follow the second ProcessText.
        us_Tag.transform.localPosition = new Vector3(ul_Name.transform.localPosition.x + ul_Name.width + us_Tag.width / 2f, us_Tag.transform.localPosition.y, us_Tag.transform.localPosition.z);
        //状态标签
        Remarks _remark = Singleton<FriendMgr>.Instance.GetRemarkByPlayerID(RoleInfo.role_id);
        if (_remark != null)
        {
            // A tag_id of 0 means no tag. A non-zero id with no colour config still shows the tag,
            // only without recolouring it.
            if (_remark.tag_id != 0)
            {
                us_Tag.gameObject.SetActive(true);
                CfgDef.CFG_RemarkTag cf_remark = Singleton<ConfTagColor>.Instance.GetRemarkTag((CfgDef.RemarkTagType)_remark.tag_id);
                if (cf_remark != null)
                {
                    us_Tag.color = new Color(cf_remark.m_R / 255.0f, cf_remark.m_G / 255.0f, cf_remark.m_B / 255.0f);
                }

            }
            else
            {
                us_Tag.gameObject.SetActive(false);
            }
        }
        else
        {
            us_Tag.gameObject.SetActive(false);
        }

        ul_Rank.text = tRank.ToString();
        ul_Hands.text = _roleInfo.hands.ToString();

        // Every row starts with the operation panel hidden and the login time visible; the admin
        // show methods only change the buttons inside the panel.
        goOperation.SetActive(false);
        ul_TimeText.gameObject.SetActive(true);
        //头像
        if (Portrait)
        {
            Portrait.SetPortrait(_roleInfo.icon_id, true);
        }
        //时间转换
        System.DateTime lastLoginDate = Singleton<ServerTime>.Instance.GetDateTimeByTime32(_roleInfo.last_login_t);
        System.DateTime m_NowDate = Singleton<ServerTime>.Instance.GetDateTimeByTime32(Singleton<ServerTime>.Instance.CurServerTime);
        string m_txtDate = string.Empty;
        //获取时间差
        if (lastLoginDate.Date.AddDays(1) == m_NowDate.Date)
        {
            m_txtDate = string.Format(StringUtility.Localize(30030091, "昨天"));
        }
        else if (lastLoginDate.Year == m_NowDate.Year)
        {
            if (lastLoginDate.Month == m_NowDate.Month)
            {
                if (lastLoginDate.Day == m_NowDate.Day)
                {
                    //今天
                    m_txtDate = string.Format(StringUtility.Localize(30030088, "{0:HH:mm}"), lastLoginDate);
                }
                else
                {
                    m_txtDate = string.Format(StringUtility.Localize(30030089, "{0:MM月dd日}"), lastLoginDate);
                }
            }
            else
            {
                m_txtDate = string.Format(StringUtility.Localize(30030089, "{0:MM月dd日}"), lastLoginDate);
            }
        }
        else
        {
            m_txtDate = string.Format(StringUtility.Localize(30030090, "{0:yyyy年MM月dd日}"), lastLoginDate);
            // Drops the first two characters of the formatted text; with the fallback pattern, a
            // four-digit year becomes its last two digits.
            m_txtDate = m_txtDate.Substring(2);
        }
        // A login time of 0 or less gives an empty label, whatever text was built above.
        ul_TimeText.text = _roleInfo.last_login_t > 0 ? m_txtDate : string.Empty;

        // Normal members show the rank number, while managers and founders show a badge sprite in
        // its place. Any other role leaves both as they were.
        if (goAdminTag)
        {
            if (_roleInfo.character == MemberCharacter.Normal)
            {
                goAdminTag.SetActive(false);
                this.ul_Rank.gameObject.SetActive(true);
            }
            else if (_roleInfo.character == MemberCharacter.Manager)
            {
                goAdminTag.SetActive(true);
                goAdminTag.GetComponent<UISprite>().spriteName = "administrator";
                this.ul_Rank.gameObject.SetActive(false);
            }
            else if (_roleInfo.character == MemberCharacter.Founder)
            {
                goAdminTag.SetActive(true);
                goAdminTag.GetComponent<UISprite>().spriteName = "creator";
                this.ul_Rank.gameObject.SetActive(false);

            }
        }
        // The promote/demote icon is rotated by role: 90 degrees for a normal member and 270 for a
        // manager. Founders keep the current rotation.
        if (RoleInfo.character == MemberCharacter.Normal)
        {
            goUpDownUs.transform.localRotation = Quaternion.Euler(goUpDownUs.transform.localEulerAngles.x, goUpDownUs.transform.localEulerAngles.y, 90);
        }
        else if (RoleInfo.character == MemberCharacter.Manager)
        {
            goUpDownUs.transform.localRotation = Quaternion.Euler(goUpDownUs.transform.localEulerAngles.x, goUpDownUs.transform.localEulerAngles.y, 270);
        }

        // Both labels are reset to grey on every call, so a reused row does not keep an earlier
        // highlight. Then the label matching the active sort column is set to gold.
        ul_Hands.color = new Color(0.5294118f, 0.5294118f, 0.5294118f);
        ul_TimeText.color = new Color(0.5294118f, 0.5294118f, 0.5294118f);
        if (isQFStorColor)
        {
            if (tMemSort == UIClub_Member.MemSortEnum.ClubHandsAsc || tMemSort == UIClub_Member.MemSortEnum.ClubHandsDes)
            {
                ul_Hands.color = new Color(1f, 0.8627451f, 0.40784314f);
            }
            else if (tMemSort == UIClub_Member.MemSortEnum.LoginTimeAsc || tMemSort == UIClub_Member.MemSortEnum.LoginTimeDes)
            {
                ul_TimeText.color = new Color(1f, 0.8627451f, 0.40784314f);
            }
        }
    }
    /// <summary>
    /// 管理权限 标志
    /// </summary>
    /// <param name="character"></param>
    public void ShowAdminTag(MemberCharacter character)
    {
        // Updates the badge, rank visibility and icon rotation after a role change without
        // rerunning init. Founder is not handled here, and unlike init this requires goAdminTag to
        // be assigned.
        if (character == MemberCharacter.Normal)
        {
            goAdminTag.SetActive(false);
            this.ul_Rank.gameObject.SetActive(true);
            goUpDownUs.transform.localRotation = Quaternion.Euler(goUpDownUs.transform.localEulerAngles.x, goUpDownUs.transform.localEulerAngles.y, 90);
        }
        else if (character == MemberCharacter.Manager)
        {
            goAdminTag.SetActive(true);
            this.ul_Rank.gameObject.SetActive(false);
            goAdminTag.GetComponent<UISprite>().spriteName = "administrator";
            goUpDownUs.transform.localRotation = Quaternion.Euler(goUpDownUs.transform.localEulerAngles.x, goUpDownUs.transform.localEulerAngles.y, 270);
        }
    }
    /// <summary>
    /// Stores this row's member in ClubUtility.SelectClubRoleInfo, then opens the member detail
    /// form and shows it with argument 1.
    /// </summary>
    public void btnMemberInfo()
    {
        ClubUtility.SelectClubRoleInfo = RoleInfo;
        UIMember_info mMemberinfo = UIFormManager.OpenForm<UIMember_info>(UILayerType.LATER_UP);
        if (mMemberinfo)
        {
            mMemberinfo._Show(1);
        }
    }
    public void FounderAdminShow()
    {
        // Founder rows get neither the promote/demote button nor the kick button. Other rows get
        // both, with the promote/demote icon turned to match the member's role.
        if (RoleInfo.character == MemberCharacter.Founder)
        {
            goUpDownUs.SetActive(false);
            goKickUs.SetActive(false);
        }
        else
        {
            goUpDownUs.SetActive(true);
            goKickUs.SetActive(true);
            if (RoleInfo.character == MemberCharacter.Normal)
            {
                goUpDownUs.transform.localRotation = Quaternion.Euler(goUpDownUs.transform.localEulerAngles.x, goUpDownUs.transform.localEulerAngles.y, 90);
            }
            else if (RoleInfo.character == MemberCharacter.Manager)
            {
                goUpDownUs.transform.localRotation = Quaternion.Euler(goUpDownUs.transform.localEulerAngles.x, goUpDownUs.transform.localEulerAngles.y, 270);
            }
        }
    }

    public void ManagerAdminShow()
    {
        // Only normal-member rows get a button here, and only the kick button; founder and manager
        // rows get none.
        if (RoleInfo.character == MemberCharacter.Founder || RoleInfo.character == MemberCharacter.Manager)
        {
            goUpDownUs.SetActive(false);
            goKickUs.SetActive(false);
        }
        else
        {
            goUpDownUs.SetActive(false);
            goKickUs.SetActive(true);
        }
    }
    /// <summary>
    /// 职位升降
    /// </summary>
    public void btnUp_Down()
    {
        // A manager is sent with argument 1 and a normal member with 0; founders send nothing. A
        // normal member is promoted only if the club's current manager count is below m_C2_A from
        // the club level's shop config. If the club or its config is not found, nothing happens.
        if (RoleInfo.character == MemberCharacter.Manager)
        {
            ClubProtocol.SendAdvancementClubMem(ClubUtility.SelectClubID, 1, RoleInfo.role_id);
        }
        else if (RoleInfo.character == MemberCharacter.Normal)
        {
            ClubBaseInfo mClubInof = ClubManager.Instance.GetCurClubInfo(ClubUtility.SelectClubID);
            if (mClubInof != null)
            {
                CfgDef.CFG_Shop cf_club = Singleton<ConfStore>.Instance.GetClubLevelItem(mClubInof.club_lvl);
                if (cf_club != null)
                {
                    //判断是否已经超过管理员人数
                    if (ClubManager.Instance.GetCurClubManagerNum(ClubUtility.SelectClubID) >= cf_club.m_C2_A)
                    {
                        UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), string.Format(StringUtility.Localize(30030101, "当前俱乐部等级最大拥有{0}位管理员"), cf_club.m_C2_A));
                    }
                    else
                    {
                        ClubProtocol.SendAdvancementClubMem(ClubUtility.SelectClubID, 0, RoleInfo.role_id);
                    }
                }
            }
        }
    }
    public void btnKick()
    {
        // Any running table whose builder_id equals this member blocks the kick and returns before
        // the confirmation dialog.
        IEnumerator<KeyValuePair<int, Discover_Runing>> item = ClubManager.Instance.GetDiscoverRunList().GetEnumerator();
        while (item.MoveNext())
        {
            if (RoleInfo.role_id == item.Current.Value.builder_id)
            {
                //踢的人是牌桌创建者 弹出提示不能踢（拆除操作）
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30030150, "该成员创建了房间，暂时不能将其移除"));
                return;
            }
        }
        // The dialog calls back by method name, so OnKick must keep that name and stay on this
        // GameObject.
        UIMessageBox.ShowMessage(StringUtility.Localize(20000020, "提示"), string.Format(StringUtility.Localize(30030079, "是否确定将{0}踢出俱乐部？"), RoleInfo.role_name), this.gameObject, "OnKick", null);
    }
    public void OnKick(UIMessageBox.Message msg)
    {
        // Only an ok answer sends the kick. The club id comes from ClubUtility.GetClubID() here,
        // not from SelectClubID.
        if (msg.result == UIMessageBox.eResult.ok)
        {
            ClubProtocol.SendKickCLub(ClubUtility.GetClubID(), RoleInfo.role_id);
        }
    }
}
