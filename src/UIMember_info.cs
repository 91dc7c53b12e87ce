/*
 * Club member profile panel: _Show fills it from the club's selected member, and
 * OnShowOtherRoleInfo refills it from a RoleInfo record. Each then picks which buttons show by the
 * opening type (1 member list, 2 settings, 3 join request) and by the viewer's own club role.
 * Button handlers send promote, kick, remark, achievement and club-list requests and set
 * isOperation when data may have changed. btnBack uses that flag to refresh the open member list
 * and remarks panels after closing.
 */
using System.Collections.Generic;
using UnityEngine;
using GameProtocol;

public class UIMember_info : UIForm, FriendMgr.Listener
{
    public GameObject Target;

    public UILabel ul_Title;

    /// <summary>
    /// Opening type set by _Show: 1 from the club member list, 2 from club settings, 3 from a join
    /// request. Any other value skips all three branches, leaving the type-specific buttons as last
    /// set, and btnHonor acts only for type 1.
    /// </summary>
    public int m_type = 1;

    /// <summary>
    /// Member being displayed. Most handlers that read it return early while it is null;
    /// OnShowOtherRoleInfo can replace it with a record built from a RoleInfo.
    /// </summary>
    private RoleInfoInClub m_Member;

    public UILabel ul_MemberID;

    public UILabel ul_MemberName;

    public UILabel ul_MemberCity;

    public UILabel ul_MemberNick;

    public UILabel ul_MemberDesc;

    public UISprite us_Sex;

    public UISprite us_Tag;

    public GameObject goMemoPrompt;

    public GameObject goTitle;

    public GameObject goTitle1;

    public GameObject goAdmin;

    public GameObject goAdmin1;

    public GameObject goKickMem;

    public GameObject goUp_Down;

    public GameObject goKick;

    public UILabel ul_Nick;

    public GameObject goRevise;

    /// <summary>
    /// Set by the first _Show, which records goKick's local position in KickPos; later calls move
    /// goKick back to that recorded position before the panel is refilled.
    /// </summary>
    private bool isInit = false;

    private Vector3 KickPos;

    public UISprite us_VipIcon;

    public UILabel ul_VipTag;

    public UILabel ul_Money;

    public GameObject goPresent;

    public GameObject goHaveClub;

    public GameObject goHonor;

    public UILabel ul_HonorNum;

    public UITable table;

    // ===== 是否进行过会操作,会在刷新布局 =====

    public bool isOperation = false;

    /// <summary>
    /// One-shot flag set by btnAnalysis after it requests another role's info: the next
    /// OnShowOtherRoleInfo call clears it and returns without repainting this panel.
    /// </summary>
    public bool isPreventRefresh = false;

    public UIPortraitComponent Portrait;

    // ========== 监听事件 ==========

    void Start()
    {
        // Paired with RemoveListener in OnClose, so FriendMgr callbacks reach this panel only
        // while it is open.
        FriendMgr.Instance.AddListener(this);
    }

    // ========== NGUI相关 ==========
    public override void OnClose()
    {
        FriendMgr.Instance.RemoveListener(this);
        // Direction and destroy flag are set before base.OnClose runs, so the base close already
        // sees them.
        mDirection = ShowHideDirection.right_out;
        isDestroy = true;
        base.OnClose();
    }

    public override void _OnBack()
    {
        base._OnBack();
        if (null != Portrait)
        {
        	Portrait.setDefault();
        }
    }

    void Update()
    {
        // The Android back key (Escape) is handled like the on-screen back button, including its
        // refusal while a dialog is open.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            btnBack();
        }

        // UISystem is searched for every frame; its gesture flag is cleared before btnBack, so one
        // gesture triggers only one back action even if btnBack then refuses because a dialog is
        // open.
        UISystem mSystem = GameObject.FindObjectOfType<UISystem>();
        if (mSystem && mSystem.isGesture == true)
        {
            mSystem.isGesture = false;
            btnBack();
        }

    }

    // type 成员资料界面类型 1成员资料 2个人名片
    public void _Show(int tType)
    {
        // Type is stored first so later handlers read the mode this panel was opened in, even when
        // no member is selected and the method returns early below.
        m_type = tType;
        // Both popups start closed on each show.
        if (null != goTitle)
        {
            goTitle.SetActive(false);
        }

        if (null != goTitle1)
        {
            goTitle1.SetActive(false);
        }

        if (isInit == false)
        {
            KickPos = goKick.transform.localPosition;
            isInit = true;
        }
        else
        {
            goKick.transform.localPosition = KickPos;
        }

        //设置标题文字
        ul_Title.text = m_type == 1 ? StringUtility.Localize(30030067, "成员资料") : StringUtility.Localize(30030062, "个人名片");
        // Member comes from the club-wide selection; if none is selected the panel keeps its reset
        // title and popups but its fields and buttons stay as last shown.
        m_Member = ClubUtility.SelectClubRoleInfo;
        if (null == m_Member) return;
        // The shown member's id becomes the shared selected role id, keeping it in step with
        // SelectClubRoleInfo.
        ClubUtility.SelectRoleID = m_Member.role_id;
        if (null != Portrait)
        {
            Portrait.SetPortrait(m_Member.icon_id, true);
        }

        ul_MemberID.text = string.Format("ID:{0}", m_Member.role_id);
        ul_MemberCity.text = ConfCity.Instance.GetCityName(m_Member.role_city);
        ul_MemberDesc.text = m_Member.desc;

        // Sex icon is hidden when TagDef.isLimit is set unless isTestInLimit is also set;
        // otherwise it sits right of the name at name x + name width + icon width, e.g. x -100,
        // width 120, icon 30 gives 50.
        if (TagDef.isLimit && !TagDef.isTestInLimit)
        {
            us_Sex.gameObject.SetActive(false);
        }
        else
        {
            us_Sex.gameObject.SetActive(true);
            us_Sex.spriteName = m_Member.sex == true ? "male" : "female";

            float mWidth = ul_MemberName.width;
            us_Sex.transform.localPosition = new Vector3(ul_MemberName.transform.localPosition.x + mWidth + us_Sex.width, us_Sex.transform.localPosition.y, us_Sex.transform.localPosition.z);
        }


        // The member's vip value keys both the VIP card picture and the shop item whose name
        // labels the tier.
        us_VipIcon.spriteName = ConfVipCardPic.Instance.GetVipCardPic(m_Member.vip);
        ul_VipTag.text = ConfStore.Instance.GetShopItem(m_Member.vip).m_Name;
        ul_Money.text = m_Member.gold.ToString();

        // ChanagePlayerRemark rewrites the name, remark and tag from m_Member and FriendMgr, then
        // resizes the name label and moves the sex icon again, replacing the position set just
        // above.
        ChanagePlayerRemark(0, string.Empty);
        // Kick button starts hidden; only the branch for a viewer who is a manager can show it.
        goKickMem.SetActive(false);

        // ---------- 成员资料从俱乐部成员列表界面打开 ---------------
        if (m_type == 1)
        {
            // Member-list mode: goPresent is set here and again below, so its final state comes
            // from the NEEDGROOMCARD switch and is off for the viewer's own record; the honor row
            // shows the member's achievement points.
            goPresent.SetActive(true);
            goHaveClub.SetActive(false);
            goHonor.SetActive(true);
            goAdmin.gameObject.SetActive(true);
            goAdmin1.gameObject.SetActive(false);
            ul_HonorNum.text = string.Format(StringUtility.Localize(30040051, "[53BFE2]成就点: [-][FFFFFF]{0}[-]"), m_Member.achis);

            goPresent.SetActive(ClientSwitchUtility.GetSwitch(ClientSwitchType.NEEDGROOMCARD));
            if (m_Member.role_id == PlayerMain.Instance.MainRole.roleid)
            {
                goPresent.SetActive(false);
            }

            // Viewer's own record in the selected club decides the admin and kick buttons. If it
            // is missing no branch runs, so goAdmin stays shown as set above.
            RoleInfoInClub mainRole = ClubManager.Instance.GetClubMember(ClubUtility.SelectClubID, AvatarUtility.GetPlayerID());
            if (null != mainRole)
            {
                switch (mainRole.character)
                {
                    // An owner gets the admin menu for anyone but themself; its goUp_Down label
                    // offers demotion for a manager and promotion for a plain member, and is left
                    // unchanged for any other character.
                    case MemberCharacter.HOST:       // 当前用户是群主
                        {
                            if (m_Member.role_id == AvatarUtility.GetPlayerID())
                            {
                                goAdmin.SetActive(false);
                            }
                            else
                            {
                                goAdmin.SetActive(true);
                                if (m_Member.character == MemberCharacter.MANAGER)      // 管理员
                                {
                                    UILabel ul_admin = goUp_Down.GetComponent<UILabel>();
                                    if (null != ul_admin)
                                    {
                                        ul_admin.text = StringUtility.Localize(30030084, "删除管理员");
                                    }
                                }
                                else if (m_Member.character == MemberCharacter.MEMBER)       // 会员
                                {
                                    UILabel ul_admin = goUp_Down.GetComponent<UILabel>();
                                    if (null != ul_admin)
                                    {
                                        ul_admin.text = StringUtility.Localize(30030085, "升为管理员");
                                    }
                                }
                            }

                            break;
                        }
                    // A manager never gets the admin menu and may kick only plain members other
                    // than themself.
                    case MemberCharacter.MANAGER:            // 当前用户是管理员
                        {
                            goAdmin.SetActive(false);
                            if (m_Member.role_id != AvatarUtility.GetPlayerID())
                            {
                                if (m_Member.character == MemberCharacter.MEMBER)       // 如果是普通会员
                                {
                                    goKickMem.SetActive(true);
                                }
                                else
                                {
                                    goKickMem.SetActive(false);
                                }
                            }
                            else
                            {
                                goKickMem.SetActive(false);
                            }

                            break;
                        }
                    // A plain member sees neither the admin menu nor, as set above, the kick
                    // button.
                    case MemberCharacter.MEMBER:      // 当前用户是普通成员
                        {
                            goAdmin.SetActive(false);
                            break;
                        }
                    default: break;
                }
            }
        }
        // ---------- 成员资料从俱乐部设置界面打开 -----------
        else if (m_type == 2)
        {
            // Club-settings mode hides the gift, clubs, honor, goAdmin and goAdmin1 entries.
            goPresent.SetActive(false);
            goHaveClub.SetActive(false);
            goHonor.SetActive(false);
            goAdmin.gameObject.SetActive(false);
            goAdmin1.gameObject.SetActive(false);
        }
        // ---------- 成员资料从申请加入俱乐部界面打开 -----------
        else if (m_type == 3)
        {
            // Join-request mode shows goHaveClub and goAdmin1 and hides the rest.
            goPresent.SetActive(false);
            goHaveClub.SetActive(true);
            goHonor.SetActive(false);
            goAdmin.gameObject.SetActive(false);
            goAdmin1.gameObject.SetActive(true);
        }

        // Remark editing is offered for other players only.
        if (m_Member.role_id == AvatarUtility.GetPlayerID())
        {
            goRevise.SetActive(false);
        }
        else
        {
            goRevise.SetActive(true);
        }

        // Reposition lays the table out again after rows were switched on or off above.
        table.Reposition();
    }

    // 任命管理员
    public void btnTitle()
    {
        // Opens the goTitle popup; btnOther and the promote, demote and kick handlers close it
        // again.
        goTitle.SetActive(true);
    }

    public void btnOther()
    {
        goTitle.SetActive(false);
    }

    // 设为管理员 / 设为会员
    public void btnUp_Down()
    {
        if (null == m_Member)
            return;

        goTitle.SetActive(false);

        // 降为会员
        if (m_Member.character == MemberCharacter.MANAGER)
        {
            // Demotion sends action 1 with the member's id. The label flips to the promote text at
            // once, without waiting for a reply.
            ClubProtocol.SendAdvancementClubMem(ClubUtility.SelectClubID, 1, m_Member.role_id);

            UILabel ul_admin = goUp_Down.GetComponent<UILabel>();
            if (null != ul_admin)
            {
                ul_admin.text = StringUtility.Localize(30030085, "升为管理员");
            }
        }
        // 升为管理员
        else if (m_Member.character == MemberCharacter.MEMBER)
        {
            // Promotion is checked against the club level's limit m_C2_A: with a limit of 2 and 2
            // managers already listed the player only gets a notice, while with 1 manager the
            // request (action 0) is sent.
            int managerCount = 0;
            foreach (KeyValuePair<int, RoleInfoInClub> r in ClubManager.Instance.GetClubMemberList(ClubUtility.SelectClubID))
            {
                if (r.Value.character == MemberCharacter.MANAGER)
                    managerCount++;
            }
            int max_manager = ConfStore.Instance.GetClubLevelItem(ClubManager.Instance.GetCurClubInfo(ClubUtility.SelectClubID).club_lvl).m_C2_A;
            // 提示
            if (managerCount >= max_manager)
            {
                UIMessageBox.ShowMessageOk(
                    StringUtility.Localize(20000020, "提示"),
                    string.Format(StringUtility.Localize(30030101, "当前俱乐部等级最大拥有{0}位管理员"), max_manager),
                    null, null, null, null);
            }
            else
            {
                ClubProtocol.SendAdvancementClubMem(ClubUtility.SelectClubID, 0, m_Member.role_id);

                UILabel ul_admin = goUp_Down.GetComponent<UILabel>();
                if (null != ul_admin)
                {
                    ul_admin.text = StringUtility.Localize(30030084, "删除管理员");
                }
            }
        }
        // Set on every path past the null check, including when the limit stopped the request, so
        // btnBack refreshes the member list in each case.
        isOperation = true;
    }

    // 踢出俱乐部
    public void btnKick()
    {
        if (null == m_Member)
            return;
        // Kicking is refused while the member is the builder of any entry in the running-room
        // list; otherwise a confirm box calls OnKick on this object by name.
        foreach (var discver in ClubManager.Instance.GetDiscoverRunList())
        {
            if (m_Member.role_id == discver.Value.builder_id)
            {
                UIMessageBox.ShowMessageOk(
                    StringUtility.Localize(20000020, "提示"),
                    StringUtility.Localize(30030150, "该成员创建了房间，暂时不能将其移除"),
                    null, null, null, null);
                return;
            }
        }
        UIMessageBox.ShowMessage(
            StringUtility.Localize(20000020, "提示"),
            string.Format(StringUtility.Localize(30030079, "是否确定将{0}踢出俱乐部？"), m_Member.role_name),
            gameObject, "OnKick", null);
    }

    /// <summary>
    /// Runs from the confirm box: only OK sends the kick request, and any answer closes the goTitle
    /// popup.
    /// </summary>
    public void OnKick(UIMessageBox.Message msg)
    {
        if (null == m_Member) return;
        if (msg.result == UIMessageBox.eResult.ok)
        {
            ClubProtocol.SendKickCLub(ClubUtility.GetClubID(), m_Member.role_id);
        }

        goTitle.SetActive(false);
    }

    public void OnKickClubRes(int role_id)
    {
        // A reply for the shown member closes this panel and removes that id from the open member
        // list and, when a search is active, from its search results before redrawing the list; a
        // reply for anyone else is only logged.
        if (role_id == m_Member.role_id)
        {
            OnClose();
            UIClub_Member mClubMember = GameObject.FindObjectOfType<UIClub_Member>();

            if (mClubMember)
            {
                mClubMember.DelMember(role_id);
                if (mClubMember.isInSearchState == true)
                {
                    mClubMember.DelSearchMember(role_id);
                }
                mClubMember.UpdList(false);
            }
        }
        else
        {
            Debug.Log("数据错误！");
        }
    }

    public void OnKickClubMsg(string content)
    {
        // Shows the server's text; pressing OK calls OnMsg, which marks the club-list switch and
        // asks for the club list again.
        UIMessageBox.ShowMessageOk(
            StringUtility.Localize(20000020, "提示"),
            content,
            gameObject, "OnMsg", null, null);
    }

    public void OnMsg()
    {
        ClubManager.Instance.isSwitchUI_GetClubList = true;
        ClubProtocol.SendGetClubList();
    }

    public void btnMemoPrompt()
    {
        // The input dialog is prefilled with the member's current remark and tag when FriendMgr
        // has one, else empty with no tag, and reports to OnRevise.
        Remarks mRemarks = FriendMgr.Instance.GetRemarkByPlayerID(m_Member.role_id);
        if (null != mRemarks)
        {
            UIMessageInput.ShowInput(gameObject, "OnRevise", (CfgDef.RemarkTagType)mRemarks.tag_id, mRemarks.remarks);
        }
        else
        {
            UIMessageInput.ShowInput(gameObject, "OnRevise", CfgDef.RemarkTagType.NONE, string.Empty);
        }
    }

    public void OnRevise(Remarks tRemark)
    {
        if (null == m_Member)
            return;
        UIWaitBlock.ShowUI(StringUtility.Localize(20000129, "修改备注名..."), 8.0f, true, false, true);

        Remarks mInfo = new Remarks();
        mInfo.role_id = m_Member.role_id;
        mInfo.remarks = tRemark.remarks;
        mInfo.tag_id = tRemark.tag_id;
        // The remark is stored in FriendMgr's local list before the request is sent, so
        // ChanagePlayerRemark and btnBack read the new text without waiting for a reply.
        FriendMgr.Instance.AddLocalList(mInfo);

        SetRemarks_Req mRequest = new SetRemarks_Req();
        mRequest.role_id = m_Member.role_id;
        mRequest.remarks = tRemark.remarks;
        mRequest.tag_id = tRemark.tag_id;
        NetUtility.Send<SetRemarks_Req>(mRequest, -1, 2, string.Empty);
        // This makes btnBack push the new remark to an open remarks panel.
        isOperation = true;
    }

    /// <summary>
    /// Confirm and cancel both just hide the memo prompt.
    /// </summary>
    public void btnOKReviseMemo()
    {
        goMemoPrompt.SetActive(false);
    }

    public void btnCancelReviseMemo()
    {
        goMemoPrompt.SetActive(false);
    }

    public void btnHonor()
    {
        if (null == m_Member)
            return;

        // Achievements are only shown in member-list mode, and only while the member is still in
        // the selected club.
        if (m_type != 1)
            return;

        RoleInfoInClub mRoleInfo = ClubManager.Instance.GetClubMember(ClubUtility.SelectClubID, m_Member.role_id);

        if(mRoleInfo == null)
        {
            HUDInfo.ShowErrorMsg(StringUtility.Localize(30040066, "该成员已离开俱乐部"));
            return;
        }

        // The details form opens before the achievement request is sent, under a wait block.
        UIFormManager.OpenForm<UIHonorDetails>(
            UILayerType.LATER_UP,
            ShowHideDirection.right_in, ShowHideDirection.none,
            UIAnchorType.CENTER, true, null, true, null);

        // 发协议获取成员的本俱乐部的成就
        UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8.0f, true, false, true);

        GetClubRoleAchievement_Req mRequest = new GetClubRoleAchievement_Req();
        mRequest.club_id = ClubUtility.SelectClubID;
        mRequest.role_id = m_Member.role_id;
        NetUtility.Send<GetClubRoleAchievement_Req>(mRequest, -1, 10, string.Empty);

    }

    /// <summary>
    /// Back refuses while a message box, wait block or input dialog is up, so Escape or a gesture
    /// cannot close the panel under a modal.
    /// </summary>
    public void btnBack()
    {
        // ----- 存在下列情况之一，不可再点击Back按钮
        if (UIFormManager.IsActive<UIMessageBox>()
            || UIWaitBlock.IsShowed()
            || UIFormManager.IsActive<UIMessageInput>())
            return;

        OnClose();

        // ---------- 刷新数据 -----------
        if (isOperation)
        {
            // After a change, the open member list is redrawn and its name search re-run when
            // searching, and an open remarks panel gets the member's current remark and tag in
            // both its list and friend search results; the flag is then cleared.
            UIClub_Member mClubMember = GameObject.FindObjectOfType<UIClub_Member>();

            if (mClubMember)
            {
                mClubMember.UpdList(false);
                if (mClubMember.isInSearchState == true)
                {
                    mClubMember.NameSeanch();
                }
            }

            UIRemarks mRemarks = GameObject.FindObjectOfType<UIRemarks>();
            if (mRemarks)
            {
                Remarks nRemark = FriendMgr.Instance.GetRemarkByPlayerID(m_Member.role_id);
                if (nRemark != null)
                {
                    mRemarks.UpdateItem(m_Member.role_id, nRemark.remarks, (CfgDef.RemarkTagType)(nRemark.tag_id));
                    mRemarks.UpdateSearchFrendItem(m_Member.role_id, nRemark.remarks, (CfgDef.RemarkTagType)(nRemark.tag_id));
                }
            }

            //clear flag
            isOperation = false;
        }

    }

    public void OnShowOtherRoleInfo(RoleInfo mrole)
    {
        // Consumes the flag set by btnAnalysis, so the first call after btnAnalysis leaves this
        // panel unchanged.
        if (isPreventRefresh == true)
        {
            isPreventRefresh = false;
            return;
        }

        if (mrole != null)
        {
            // A non-null role replaces m_Member with a fresh record; character and achis are not
            // copied, so the role switch and honor text below read their defaults. A null role
            // repaints the current member.
            m_Member = new RoleInfoInClub();
            m_Member.role_id = mrole.roleid;
            m_Member.role_name = mrole.rolebaseinfo.name;
            m_Member.icon_id = mrole.rolebaseinfo.icon;
            m_Member.role_city = mrole.rolebaseinfo.city;
            m_Member.desc = mrole.rolebaseinfo.desc;
            m_Member.sex = mrole.rolebaseinfo.sex;
            m_Member.vip = mrole.roletreasure.vip;
            m_Member.gold = mrole.roletreasure.gold;
        }

        if (null == m_Member) return;
        ClubUtility.SelectRoleID = m_Member.role_id;
        // Icon id 0 shows the default portrait instead of looking one up.
        if (m_Member.icon_id != 0)
        {
            if (null != Portrait)
            {
                Portrait.SetPortrait(m_Member.icon_id, true);
            }
        }
        else
        {
            if (null != Portrait)
            {
                Portrait.setDefault();
            }
        }

        ul_MemberID.text = string.Format("ID:{0}", m_Member.role_id);
        ul_MemberCity.text = ConfCity.Instance.GetCityName(m_Member.role_city);
        ul_MemberDesc.text = m_Member.desc;

        if (TagDef.isLimit && !TagDef.isTestInLimit)
        {
            us_Sex.gameObject.SetActive(false);
        }
        else
        {
            us_Sex.gameObject.SetActive(true);
            us_Sex.spriteName = m_Member.sex == true ? "male" : "female";

            float mWidth = ul_MemberName.width;
            us_Sex.transform.localPosition = new Vector3(ul_MemberName.transform.localPosition.x + mWidth + us_Sex.width, us_Sex.transform.localPosition.y, us_Sex.transform.localPosition.z);
        }

        us_VipIcon.spriteName = ConfVipCardPic.Instance.GetVipCardPic(m_Member.vip);
        ul_VipTag.text = ConfStore.Instance.GetShopItem(m_Member.vip).m_Name;
        ul_Money.text = m_Member.gold.ToString();

        ChanagePlayerRemark(0, string.Empty);
        goKickMem.SetActive(false);
        // Unlike _Show, goRevise is decided before the mode branches and the kick position is not
        // restored; the mode branches repeat _Show's rules.
        if (m_Member.role_id == AvatarUtility.GetPlayerID())
        {
            goRevise.SetActive(false);
        }
        else
        {
            goRevise.SetActive(true);
        }

        // ---------- 成员资料从俱乐部成员列表界面打开 ---------------
        if (m_type == 1)
        {
            goPresent.SetActive(true);
            goHaveClub.SetActive(false);
            goHonor.SetActive(true);
            goAdmin.gameObject.SetActive(true);
            goAdmin1.gameObject.SetActive(false);
            ul_HonorNum.text = string.Format(StringUtility.Localize(30040051, "[53BFE2]成就点: [-][FFFFFF]{0}[-]"), m_Member.achis);

            goPresent.SetActive(ClientSwitchUtility.GetSwitch(ClientSwitchType.NEEDGROOMCARD));
            if (m_Member.role_id == PlayerMain.Instance.MainRole.roleid)
            {
                goPresent.SetActive(false);
            }

            RoleInfoInClub mainRole = ClubManager.Instance.GetClubMember(ClubUtility.SelectClubID, AvatarUtility.GetPlayerID());
            if (null != mainRole)
            {
                switch (mainRole.character)
                {
                    case MemberCharacter.HOST:       // 当前用户是群主
                        {
                            if (m_Member.role_id == AvatarUtility.GetPlayerID())
                            {
                                goAdmin.SetActive(false);
                            }
                            else
                            {
                                goAdmin.SetActive(true);
                                if (m_Member.character == MemberCharacter.MANAGER)      // 管理员
                                {
                                    UILabel ul_admin = goUp_Down.GetComponent<UILabel>();
                                    if (null != ul_admin)
                                    {
                                        ul_admin.text = StringUtility.Localize(30030084, "删除管理员");
                                    }
                                }
                                else if (m_Member.character == MemberCharacter.MEMBER)       // 会员
                                {
                                    UILabel ul_admin = goUp_Down.GetComponent<UILabel>();
                                    if (null != ul_admin)
                                    {
                                        ul_admin.text = StringUtility.Localize(30030085, "升为管理员");
                                    }
                                }
                            }

                            break;
                        }
                    case MemberCharacter.MANAGER:            // 当前用户是管理员
                        {
                            goAdmin.SetActive(false);
                            if (m_Member.role_id != AvatarUtility.GetPlayerID())
                            {
                                if (m_Member.character == MemberCharacter.MEMBER)       // 如果是普通会员
                                {
                                    goKickMem.SetActive(true);
                                }
                                else
                                {
                                    goKickMem.SetActive(false);
                                }
                            }
                            else
                            {
                                goKickMem.SetActive(false);
                            }

                            break;
                        }
                    case MemberCharacter.MEMBER:      // 当前用户是普通成员
                        {
                            goAdmin.SetActive(false);
                            break;
                        }
                    default: break;
                }
            }
        }
        // ---------- 成员资料从俱乐部设置界面打开 -----------
        else if (m_type == 2)
        {
            goPresent.SetActive(false);
            goHaveClub.SetActive(false);
            goHonor.SetActive(false);
            goAdmin.gameObject.SetActive(false);
            goAdmin1.gameObject.SetActive(false);
        }
        // ---------- 成员资料从申请加入俱乐部界面打开 -----------
        else if (m_type == 3)
        {
            goPresent.SetActive(false);
            goHaveClub.SetActive(true);
            goHonor.SetActive(false);
            goAdmin.gameObject.SetActive(false);
            goAdmin1.gameObject.SetActive(true);
        }

        table.Reposition();
    }

    public void ChanagePlayerRemark(int iPlayerID, string strRemark, CfgDef.RemarkTagType reTag = CfgDef.RemarkTagType.NONE)
    {
        // Name, remark text and tag are all read from m_Member and FriendMgr; nothing happens
        // while no member is shown.
        if (null == m_Member)
            return;
        ul_MemberName.text = m_Member.role_name;
        string mRemark = FriendMgr.Instance.GetRemarkNameByPlayerID(m_Member.role_id);
        // An empty or missing remark shows the no-remark text.
        if (!string.IsNullOrEmpty(mRemark))
        {
            ul_MemberNick.text = string.Format(StringUtility.Localize(30030099, "备注：{0}"), mRemark);
        }
        else
        {
            ul_MemberNick.text = StringUtility.Localize(50010006, "备注：无");
        }

        CfgDef.RemarkTagType mTagType = FriendMgr.Instance.GetRemarkTagByPlayerID(m_Member.role_id);
        // A tag other than NONE shows the tag sprite tinted from config bytes scaled to 0–1, e.g.
        // 255, 128, 0 gives (1, 0.502, 0), and places it past the remark label by two thirds of
        // its width: label width 90, icon 24 puts it at x + 106.
        if (mTagType == CfgDef.RemarkTagType.NONE)
        {
            us_Tag.gameObject.SetActive(false);
        }
        else
        {
            us_Tag.gameObject.SetActive(true);
            CfgDef.CFG_RemarkTag mTag = ConfTagColor.Instance.GetRemarkTag(mTagType);
            if (mTag != null)
            {
                us_Tag.color = new Color(mTag.m_R / 255.0f, mTag.m_G / 255.0f, mTag.m_B / 255.0f);
            }

            float mWidth = ul_MemberNick.width;
            us_Tag.transform.localPosition = new Vector3(ul_MemberNick.transform.localPosition.x + mWidth + us_Tag.width * 2 / 3f, us_Tag.transform.localPosition.y, us_Tag.transform.localPosition.z);
        }

        // Names are capped at 256 px: a wider label shrinks its text to fit, and a narrower one
        // grows freely. ProcessText must run before width is read, so the sex icon lines up with
        // the final size. The name is measured freely first, so a short name after a long one is
        // not held at 256.
        ul_MemberName.overflowMethod = UILabel.Overflow.ResizeFreely;
        ul_MemberName.ProcessText();
        if (ul_MemberName.width >= 256)
        {
            ul_MemberName.overflowMethod = UILabel.Overflow.ShrinkContent;
            ul_MemberName.width = 256;
        }
        else
        {
            ul_MemberName.overflowMethod = UILabel.Overflow.ResizeFreely;
        }
        ul_MemberName.ProcessText();
        float mWidth1 = ul_MemberName.width;
        // us_Sex.width is an int, so three quarters is taken in integer math: width 30 gives 90 /
        // 4 = 22, added after the final name width.
        us_Sex.transform.localPosition = new Vector3(ul_MemberName.transform.localPosition.x + mWidth1 + us_Sex.width * 3 / 4, us_Sex.transform.localPosition.y, us_Sex.transform.localPosition.z);
    }

    // 玩家战绩
    public void btnAnalysis()
    {
        if (null == m_Member) return;
        
        // 打开战绩模版
        UIAnalysis mPlayerAnalysis = UIFormManager.OpenForm<UIAnalysis>(
            UILayerType.LATER_UP,
            ShowHideDirection.right_in, ShowHideDirection.none,
            UIAnchorType.CENTER, true, null, true, null);
        // Only when the analysis form opened is it cleared and the other-info request sent;
        // isPreventRefresh then stops this panel repainting on the next OnShowOtherRoleInfo call.
        // The portrait is disabled either way.
        if (mPlayerAnalysis != null)
        {
            mPlayerAnalysis.ClearData();

            UIWaitBlock.ShowUI(StringUtility.Localize(20000125, "获取信息中..."), 8.0f, true, false, true);
            // 发协议
            GetOtherInfo_Req mRequest = new GetOtherInfo_Req();
            mRequest.roleid = m_Member.role_id;
            NetUtility.Send<GetOtherInfo_Req>(mRequest, -1, 2, string.Empty);

            isPreventRefresh = true;
        }

        if (null != Portrait)
        {
            Portrait._OnDisable();
        }
    }

    // 赠送
    public void btnPresent()
    {
        if (null == m_Member)
        {
            return;
        }

        // Gifts are not offered to the viewer's own record. A missing remark is passed as an empty
        // string, and the viewer's gold, the selected club and this form's name go to the gift
        // window.
        if (m_Member.role_id != PlayerMain.Instance.MainRole.roleid)
        {
            string strRemarkName = FriendMgr.Instance.GetRemarkNameByPlayerID(m_Member.role_id);
            if (string.IsNullOrEmpty(strRemarkName))
            {
                strRemarkName = string.Empty;
            }

            int own_money = PlayerMain.Instance.MainRole.roletreasure.gold;
            UIPresent.OpenPresentWnd(m_Member.role_name, m_Member.role_id, m_Member.icon_id, strRemarkName, own_money, ClubUtility.SelectClubID, "UIMember_info");
        }

    }

    public void btnHaveClub()
    {
        if (null == m_Member) return;

        // 打开俱乐部列表面板
        UIClubList mClubList = UIFormManager.OpenForm<UIClubList>(
            UILayerType.LATER_UP,
            ShowHideDirection.none, ShowHideDirection.none,
            UIAnchorType.CENTER, true, null, true, null);
        // Mode 0 shows the list, then the clubs of this member are requested by role id.
        if (mClubList != null)
        {
            // 更新界面
            mClubList._Show(0);
            // 发送协议
            GetClubListWithRid_Req mRequest = new GetClubListWithRid_Req();
            mRequest.role_id = m_Member.role_id;
            NetUtility.Send<GetClubListWithRid_Req>(mRequest, -1, 10, string.Empty);          
        }
    }


    public void btnShareClub()
    {
        if (null == m_Member)
            return;
        // Closes the goTitle1 popup, then opens the club list in mode 1, labelled with the
        // member's remark when set, else the role name, and records the member's id.
        btnCloseTitle1();
        // 打开俱乐部列表面板
        UIClubList mClubList = UIFormManager.OpenForm<UIClubList>(
            UILayerType.LATER_UP,
            ShowHideDirection.none, ShowHideDirection.none,
            UIAnchorType.CENTER, true, null, true, null);
        if (mClubList != null)
        {
            // 更新界面
            mClubList._Show(1);

            string remark = FriendMgr.Instance.GetRemarkNameByPlayerID(m_Member.role_id);
            if (string.IsNullOrEmpty(remark) == true)
            {
                mClubList.mCurSeeRoleName = m_Member.role_name;
            }
            else
            {
                mClubList.mCurSeeRoleName = remark;
            }

            // 记录要查看的对象玩家ID
            mClubList.mCurSeeRoleID = m_Member.role_id;
        }
    }

    public void btnOpenTitle1()
    {
        if (null != goTitle1)
        {
            goTitle1.SetActive(true);
        }
    }

    public void btnCloseTitle1()
    {
        if (null != goTitle1)
        {
            goTitle1.SetActive(false);
        }
    }
}
