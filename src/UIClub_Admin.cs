/*
 * Shows the details page of the club in ClubUtility.SelectClubID and routes its buttons: member
 * list, approvals, star level, info editing, push notes, chat clearing, sharing, trophies,
 * history, and leaving or dismissing the club. _Show sets the portrait and then calls
 * UpdateDataShow and UpdateNewsNum. UpdateDataShow reads club data from ClubManager and
 * ClubUtility and enables or greys out controls depending on whether the player is the founder or
 * a manager. Navigation goes through the UIClub component on Target, and the portrait is reset to
 * its default whenever the page is left. Confirmation boxes call back into OnClean, OnDismiss and
 * OnExit by name.
 */
using UnityEngine;
using System.Collections;
using GameProtocol;
using System.Collections.Generic;

public class UIClub_Admin : MonoBehaviour 
{
    //设置俱乐部UI
    public GameObject Target;

    //审批人数的红点UI gameObject
    public GameObject goAminNewsUs;
    //审批人数的红点UI gameObject
    public GameObject goAminNewsNum;


    //五角星img gameObject
    public GameObject Star;
    public GameObject Icon;
    //俱乐部名--标题栏上
    public UILabel ClubName;
    //俱乐部名--标题栏下
    public UILabel ClubName1;
    //俱乐部ID
    public UILabel ClubID;
    //俱乐部所在地
    public UILabel ClubArea;
    //俱乐部​星级
    public UILabel ClubStar;
    //有效时间
    public UILabel ExpireDate;
    //成员人数
    public UILabel ClubMember;
    //创建时间
    public UILabel ClubCreateTime;
    //俱乐部宣言
    public UILabel ClubAbout;
    //退出或解散
    public UILabel ClubExit_Diss;
    //俱乐部消息
    public GameObject goMsg;
    public GameObject goCard;
    public GameObject goStar;
    //推送赛事消息开关
    public GameObject goMsgSwitch;
    //创建需审批开关
    public GameObject goSwitch;

    //俱乐部历史战绩
    public GameObject goHistory;

    public UISprite us_On;
    public UISprite us_Off;

    public UIToggle tgCheckMsg;
    public UIToggle tgCheckSwitch;

    public UITable table;

    //俱乐部推送
    public GameObject goPushNote;

    public UIPortraitComponent Portrait;

    /// <summary>
    /// Holds the star copies made by UIAnim.CreateMoreObj, so the next UpdateDataShow can destroy
    /// them before making new ones.
    /// </summary>
    private GameObject[] StarGameObj;
	// Use this for initialization
	void OnEnable () 
    {
	}

    public void OnDisable()
    {
        //清除头像
        if (Portrait)
        {
            // Reset on disable, and also on every navigation away, so another club's portrait does
            // not stay visible.
            Portrait.setDefault();
        }
    }

    public void _Show()
    {
        //设置头像
        if (Portrait)
        {
            Portrait.SetPortrait(ClubUtility.GetClubIcon(), true);
        }
        UpdateDataShow();
        UpdateNewsNum();
    }
    void Update()
    {
        // Escape is ignored while the share window is open, so the key does not act on two windows
        // at once.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) && !UIShare.IsOpened())
        {
            btnBack();
        }

        //点击UIGesture 面板自动返回
        UISystem mSystem = GameObject.FindObjectOfType<UISystem>();
        // Unlike UIClub_Add, the gesture flag is checked every frame with no input test. It is
        // cleared before going back so it fires only once.
        if (mSystem && mSystem.isGesture)
        {
            mSystem.isGesture = false;
            btnBack();
        }
    }

    /// <summary>
    /// 更新俱乐部数据
    /// </summary>
    public void UpdateDataShow()
    {
        //找不到俱乐部数据
        if (ClubManager.Instance.GetCurClubInfo(ClubUtility.SelectClubID) == null)
        {
            // With no cached info for the selected club, nothing on the page is updated and the
            // previous values stay.
            return;
        }
        us_On.gameObject.SetActive(true);
        us_Off.gameObject.SetActive(true);

        // Stars from an earlier call are destroyed first, otherwise every refresh would add
        // another row of copies.
        if (StarGameObj != null)
        {
            for (int i = 0; i < StarGameObj.Length; i++)
            {
                Destroy(StarGameObj[i]);
            }
            StarGameObj = null;
        }
       
        int ClubLvl = 1;
        string SpriteName = string.Empty;
        // A level value above 10 shows crowns, and the count is the remainder modulo 10. For
        // example, 13 gives three crowns, while 7 gives seven stars.
        if (ClubManager.Instance.ClubLvlChange(ClubUtility.GetClubLvl()) > 10)
        {
            SpriteName = "club_crown";
            ClubLvl = ClubManager.Instance.ClubLvlChange(ClubUtility.GetClubLvl()) % 10;
        }
        else
        {
            SpriteName = "Star";
            ClubLvl = ClubManager.Instance.ClubLvlChange(ClubUtility.GetClubLvl());
        }
        UISprite tSInfoSp = Star.GetComponent<UISprite>();
        if (tSInfoSp != null)
        {
            tSInfoSp.spriteName = SpriteName;
            tSInfoSp.MakePixelPerfect();
        }

        //复制多个小五角星
        GameObject tAnimObj = GameObject.Find("GameFramework");
        UIAnim tAnim = tAnimObj.GetComponent<UIAnim>();
        if (tAnim)
        {
            // Makes ClubLvl copies of the Star object under its parent. The stored array lets the
            // next refresh remove them.
            StarGameObj = tAnim.CreateMoreObj(Star, Star.transform.parent.gameObject, ClubLvl, false, 5);
        }

        BoxCollider tBox = Star.transform.parent.gameObject.GetComponent<BoxCollider>();
        if (tBox)
        {
            Vector3 v = tBox.size;
            // Widens the clickable area to cover every copy. For example, a 30-pixel sprite with 3
            // copies gives 35 × 3 = 105.
            v.x = (Star.GetComponent<UISprite>().width + 5) * ClubLvl;
            tBox.size = v;
        }
        ClubName.text = ClubUtility.GetClubName();
        ClubName1.text = ClubUtility.GetClubName();
        ClubID.text = string.Format("ID：{0}",ClubUtility.GetClubID());
        ClubArea.text = Singleton<ConfCity>.Instance.GetCityName(ClubUtility.GetClubArea());
        
        // The shop item for the club level supplies both the level name and the member cap m_C1_A.
        // If it is missing, both labels keep their old text.
        CfgDef.CFG_Shop mShopData = Singleton<ConfStore>.Instance.GetClubLevelItem(ClubUtility.GetClubLvl());
        if (mShopData != null)
        {
            ClubStar.text = mShopData.m_Name;
        }
        System.DateTime ExpDate = Singleton<ServerTime>.Instance.GetDateTimeByTime32((int)ClubUtility.GetClubExpire_date());
        string expstr = string.Format(StringUtility.Localize(30030015, "有效期至：{0:yyyy/MM/dd}"), ExpDate);
        // An expire value of -1 leaves the label empty instead of showing a converted date.
        ExpireDate.text = ClubUtility.GetClubExpire_date()==-1 ? string.Empty : expstr;

        
        if(mShopData != null)
        {
            ClubMember.text = string.Format(StringUtility.Localize(30030016, "俱乐部成员：{0}/{1}"), ClubManager.Instance.GetClubMemberNum(ClubUtility.SelectClubID), mShopData.m_C1_A);
        }
        System.DateTime CreateDate = Singleton<ServerTime>.Instance.GetDateTimeByTime32(ClubUtility.GetClubCreateTime());
        ClubCreateTime.text = string.Format(StringUtility.Localize(30030017,"创建于{0:yyyy年MM月dd日}"), CreateDate);

        ClubAbout.text = ClubUtility.GetClubIntro();

        //判断是否是创建人或管理员
        if (ClubManager.Instance.IsClubFounder(ClubUtility.SelectClubID, AvatarUtility.GetPlayerID()) ||
            ClubManager.Instance.IsClubManager(ClubUtility.SelectClubID, AvatarUtility.GetPlayerID()))
        {
            // Push notes are available to the founder and to managers.
            goPushNote.SetActive(true);
        }
        else
        {
            goPushNote.SetActive(false);
        }

        //推送开关按钮
        if (ClubManager.Instance.Club_MsgSwitch.ContainsKey(ClubUtility.SelectClubID))
        {
            // The push toggle is only set when the club has an entry in Club_MsgSwitch; a stored 1
            // means on.
            tgCheckMsg.value = ClubManager.Instance.Club_MsgSwitch[ClubUtility.SelectClubID] == 1;
        }

        //判断创建者是否需要审核
        ClubBaseInfo _ClubInfo = ClubManager.Instance.GetCurClubInfo(ClubUtility.SelectClubID);
        if (_ClubInfo != null)
        {
            tgCheckSwitch.value = _ClubInfo.create_switch == 1;
        }

        //判断是否是俱乐部创建人
        if (AvatarUtility.GetPlayerID() != ClubUtility.GetClubFounderID())
        {
            // Non-founders cannot use the star and icon buttons, the card and star entries are
            // hidden, and the approval switch loses its collider. The switch sprites turn gray,
            // and us_On only when it is visible (alpha 1).
            Star.transform.parent.GetComponent<UIButton>().isEnabled = false;
            Icon.GetComponent<UIButton>().isEnabled = false;
            goCard.SetActive(false);
            goStar.SetActive(false);
            goSwitch.GetComponent<BoxCollider>().enabled = false;
            us_Off.color = Color.gray;
            if (us_On.alpha == 1)
            {
                us_On.color = Color.gray;
            }
            ClubExit_Diss.text = StringUtility.Localize(30030012, "退出");
        }
        else
        {
            Star.transform.parent.GetComponent<UIButton>().isEnabled = true;
            Icon.GetComponent<UIButton>().isEnabled = true;
            goCard.SetActive(true);
            goStar.SetActive(true);
            goSwitch.GetComponent<BoxCollider>().enabled = true;
            us_Off.color = Color.white;
            if (us_On.alpha == 1)
            {
                us_On.color = Color.white;
            }
            // The same label is used for both actions: founders see dismiss and everyone else sees
            // leave, matching the branches in btnExitClub.
            ClubExit_Diss.text = StringUtility.Localize(30030013, "解散");
        }

        if (AvatarUtility.GetPlayerID() == ClubUtility.GetClubFounderID() ||
            ClubManager.Instance.IsClubManager(ClubUtility.SelectClubID, AvatarUtility.GetPlayerID()))
        {
            // Club messages are shown to the founder and to managers. The founder check here
            // compares IDs directly, while the push note check above uses IsClubFounder.
            goMsg.SetActive(true);
        }
        else
        {
            goMsg.SetActive(false);
        }

        //是否是资深玩家
        RoleInfoInClub RoleInfo = ClubManager.Instance.GetClubMember(ClubUtility.SelectClubID, AvatarUtility.GetPlayerID());
        if (RoleInfo != null)
        {
            // History shows only for gold and star member roles. If the player is not found among
            // the members, goHistory keeps its previous state.
            if (RoleInfo.character == MemberCharacter.MEMBER_CHARACTER_GOLD_PLAYER
                || RoleInfo.character == MemberCharacter.MEMBER_CHARACTER_STAR_PLAYER)
            {
                goHistory.SetActive(true);
            }
            else
            {
                goHistory.SetActive(false);
            }
        }

        if (table)
        {
            // Toggling rows on and off changes the layout, so the table is repositioned last.
            table.Reposition();
        }
    }

    /// <summary>
    /// 刷新服务器时，修改显示俱乐部数据
    /// </summary>
    /// <param name="club_info"></param>
    public void ModifyClubInfo(ClubBaseInfo club_info)
    {
        if (club_info == null)
        {
            // Called when the server sends club data. It only refreshes name, area, intro,
            // portrait and the approval switch; the stars and member count are left alone.
            return;
        }

        ClubName.text = club_info.club_name;
        ClubName1.text = club_info.club_name;
        ClubArea.text = Singleton<ConfCity>.Instance.GetCityName(club_info.club_city);
        ClubAbout.text = club_info.intro;

        if (Portrait)
        {
            Portrait.SetPortrait(ClubUtility.GetClubIcon(), true);
        }

        if (tgCheckSwitch)
        {
            tgCheckSwitch.value = club_info.create_switch == 1;
        }
    }


    /// <summary>
    /// 更新首页新消息数量
    /// </summary>
    public void UpdateNewsNum()
    {
        // The badge is only updated while the admin page is the current club view.
        if (ClubManager.Instance.CurClubType != UITypeEnum.Club_Admin)
        {
            return;
        }
        NewsMsg mNewsMsg = ClubManager.Instance.GetClubNews(ClubUtility.SelectClubID);
        if (mNewsMsg != null)
        {
            //管理员人数
            int Admin_Num = mNewsMsg.Admin_num;

            //管理员
            if (Admin_Num > 0)
            {
                goAminNewsUs.SetActive(true);
                goAminNewsNum.SetActive(true);
                // Counts above 99 are shown as "..". For example, 120 shows "..", while 42 shows
                // 42.
                goAminNewsNum.GetComponent<UILabel>().text = Admin_Num > 99 ? ".." : Admin_Num.ToString();
            }
            else
            {
                goAminNewsUs.SetActive(false);
                goAminNewsNum.SetActive(false);
            }
        }
    }


    //去申请入会
    public void btnGoApply()
    {
        UIClub mUI = Target.GetComponent<UIClub>();
        if (mUI)
        {
            mUI._ReShowClubUI(UITypeEnum.Club_Apply);
        }

        //清除头像
        if (Portrait)
        {
            Portrait.setDefault();
        }
    }

    //去创建星级
    public void btnGoStar()
    {
        UIClub mUI = Target.GetComponent<UIClub>();
        if (mUI)
        {
            mUI._ReShowClubUI(UITypeEnum.Club_Star);
        }
        //清除头像
        if (Portrait)
        {
            Portrait.setDefault();
        }
    }

    /// <summary>
    /// 点击俱乐部头像，修改俱乐部资料
    /// /// </summary>
    public void btnGoIcon()
    {
        // Tapping the icon leads to the same edit screen as the edit button.
        btnGoInfoEdit();
    }

    /// <summary>
    /// 推送公告
    /// </summary>
    public void btnPushNote()
    {
        // The last two arguments are passed as they stand; only this screen name, club name and ID
        // are known here.
        UIClubNote.ShowPushNoteUI("UIClub", ClubUtility.GetClubName(), ClubUtility.SelectClubID, "  ", -1);
    }

    //去修改俱乐部资料
    public void btnGoInfoEdit()
    {
        //设置俱乐部地区
        ClubBaseInfo _ClubInfo = ClubManager.Instance.GetCurClubInfo(ClubUtility.SelectClubID);
        if (_ClubInfo != null)
        {
            // The club's city is stored in CityMgr.SelectCity before opening the editor, so the
            // editor starts on the current city.
            CityMgr.SelectCity = Singleton<ConfCity>.Instance.GetCityItem(_ClubInfo.club_city);
        }

        UIClub mUI = Target.GetComponent<UIClub>();
        if (mUI)
        {
            mUI._ReShowClubUI(UITypeEnum.Club_info);
        }
        if (mUI && mUI.uiClub_info)
        {
            // _Show is called after _ReShowClubUI has switched to the info panel.
            mUI.uiClub_info.GetComponent<UIClub_InfoEdit>()._Show();
        }

        //清除头像
        if (Portrait)
        {
            Portrait.setDefault();
        }
    }

    //去成员
    public void btnGoMember()
    {
        UIClub mUI = Target.GetComponent<UIClub>();
        if (mUI)
        {
            mUI._ReShowClubUI(UITypeEnum.Club_Member);
            if (mUI.uiClub_Member)
            {
                UIClub_Member mMemberUI = mUI.uiClub_Member.GetComponent<UIClub_Member>();
                if (mMemberUI)
                {
                    //初始化界面数据
                    mMemberUI.InitListShow();
                    mMemberUI._Show();
                }
            }
        }
        //清除头像
        if (Portrait)
        {
            Portrait.setDefault();
        }
    }

    //打开奖杯墙
    public void btnHonor()
    {
        UIHonor mUI = UIFormManager.OpenForm<UIHonor>(UILayerType.LATER_UP, UIForm.ShowHideDirection.right_in);
        // The wait block is shown with an 8-second value until the achievement reply arrives. The
        // request only carries the selected club ID.
        UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8.0f, true);
        NetUtility.Send(new GameProtocol.GetClubAchievement_Req()
        {
            club_id = ClubUtility.SelectClubID,
        });
    }

    /// <summary>
    /// 打开俱乐部历史战绩存盘界面
    /// </summary>
    public void btnHistory()
    {
        // Set before the form opens, so UIClubHistory reloads instead of showing cached entries.
        UIClubHistory.m_bForceRefeash = true;
        UIClubHistory m_MyHistoryUI = UIFormManager.OpenForm<UIClubHistory>(UILayerType.LATER_UP, UIForm.ShowHideDirection.right_in);
        if (m_MyHistoryUI != null)
        {
            m_MyHistoryUI.InitHistoryUi(true);
        }
    }


    /// <summary>
    /// 清空聊天室记录
    /// </summary>
    public void btnCleanClubChat()
    {
        if (UIShare.IsOpened())
        {
            return;
        }

        UIMessageBox.ShowMessage(
            StringUtility.Localize(20000020, "提示"),
            string.Format(StringUtility.Localize(30030081, "是否确定清空{0}俱乐部聊天记录？"), ClubUtility.GetClubName()),
            this.gameObject, "OnClean");
    }
    public void OnClean(UIMessageBox.Message msg)
    {
        if (msg.result == UIMessageBox.eResult.ok)
        {
            ChatManager.Instance().CleanChat(ClubUtility.SelectClubID);
        }
    }
    //退出俱乐部，如果是创建者为解散该俱乐部
    public void btnExitClub()
    {
        if (UIShare.IsOpened())
        {
            return;
        }

        //如果创建人解散 俱乐部，判断是否有牌局在进行
        if (AvatarUtility.GetPlayerID() == ClubUtility.GetClubFounderID())
        {
            // The founder can't dismiss while any game listed by GetDiscoverRunList is running.
            //提醒创建人有牌局运行中不能解散俱乐部
            if (ClubManager.Instance.GetDiscoverRunList().Count > 0)
            {
                string str = StringUtility.Localize(30030107, "有牌局进行中，不能解散俱乐部！");
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), str);
            }
            //没有局在运行，可以就解散该俱乐部
            else 
            { 

                // Guest and Facebook logins confirm with a message box. Every other login type opens
                // the separate dismiss screen.
                if (LoginMgr.iLoginType == LoginType.LOGIN_ZSDK_VISTER || LoginMgr.iLoginType == LoginType.LOGIN_ZSDK_FACEBOOK)
                {
                    // Confirmation comes back through OnDismiss.
                    UIMessageBox.ShowMessage(
                    StringUtility.Localize(20000020, "提示"),
                    string.Format(StringUtility.Localize(30030009, "是否确定{0} {1} 俱乐部？"), StringUtility.Localize(30030185, "解散"), ClubUtility.GetClubName()),
                    this.gameObject, "OnDismiss");
                }
                else
                {
                    //打开13、14版解散俱乐部sp界面
                    UIDismissClub mUI = UIFormManager.OpenForm<UIDismissClub>(UILayerType.LATER_UP, UIForm.ShowHideDirection.right_in);
                    if (mUI != null)
                    {
                        // The dismiss screen needs the club ID to act on.
                        mUI.Init(ClubUtility.SelectClubID);
                    }
                }
            }

        }
        else
        {
            UIMessageBox.ShowMessage(
                    StringUtility.Localize(20000020, "提示"),
                    string.Format(StringUtility.Localize(30030009, "是否确定{0} {1} 俱乐部？"), StringUtility.Localize(30030184, "退出"), ClubUtility.GetClubName()),
                    this.gameObject, "OnExit");

        }
    }
    public void OnDismiss(UIMessageBox.Message msg)
    {
        if (msg.result == UIMessageBox.eResult.ok)
        {
            // Dismissing and leaving both use SendExitClub; only the ExitClubResult code tells
            // them apart.
            ClubProtocol.SendExitClub(ClubUtility.SelectClubID, (int)ExitClubResult.EXIT_CLUB_DISS);   
        }
    }
    public void OnExit(UIMessageBox.Message msg)
    {
        if (msg.result == UIMessageBox.eResult.ok)
        {
            // The portrait is only reset once a leave is confirmed, not when a dismiss is
            // confirmed.
            ClubProtocol.SendExitClub(ClubUtility.SelectClubID, (int)ExitClubResult.EXIT_CLUB_OK);  
            //清除头像
            if (Portrait)
            {
                Portrait.setDefault();
            }
        }
    }
    public void btnBack()
    {

        // Back is also blocked while share or club note windows are active, on top of the checks
        // used by the other club panels.
        if (UIFormManager.IsActive<UIMessageBox>() ||
            UIWaitBlock.IsShowed() || UICaptureScreenshot.IsShowed()
            || UIFormManager.IsActive<UIShare>()
            || UIFormManager.IsActive<UIClubNote>())
        {
            return;
        }
        UICaptureScreenshot.ShowUI();
        // The switch to the chat view runs at the end of the frame, after the screenshot overlay
        // has been requested.
        StartCoroutine(LogicBack());
    }
    IEnumerator LogicBack()
    {
        yield return new WaitForEndOfFrame();
        UIClub mClub = Target.GetComponent<UIClub>();
        if (mClub)
        {
            mClub._ReShowClubUI(UITypeEnum.Club_chat);
        }

        //清除头像
        if (Portrait)
        {
            Portrait.setDefault();
        }

    }

    public void OnCheckMsg()
    {
        Dictionary<int,int> tMsgSwitch = ClubManager.Instance.Club_MsgSwitch;
        if (tMsgSwitch != null)
        {
            if (tMsgSwitch.ContainsKey(ClubUtility.SelectClubID))
            {
                // Only a club already in the dictionary is updated; an unknown club gets no entry.
                // The dictionary is still written out every time.
                tMsgSwitch[ClubUtility.SelectClubID] = tgCheckMsg.value ? 1 : 0;
            }
        }
        
        ClubManager.Instance.Club_MsgSwitch_Data_Write();
    }
    public void OnCheckSwitch()
    {
        ClubBaseInfo _ClubInfo = ClubManager.Instance.GetCurClubInfo(ClubUtility.SelectClubID);
        if (_ClubInfo != null)
        {
            // The local cache is changed at once, before any server reply, and the same value is
            // sent with the club ID.
            _ClubInfo.create_switch = tgCheckSwitch.value ? 1 : 0;

            NetUtility.Send(new GameProtocol.ModifyClubInfo_Req()
            {
                club_id = ClubUtility.SelectClubID,
                create_switch = tgCheckSwitch.value ? 1 : 0,
            });
        }
    }
    /// <summary>
    /// 分享俱乐部
    /// </summary>
    public void btnShare()
    {
        //初始给分享类容
        string shareText = string.Format(StringUtility.Localize(50070016, "专业、安全的德州扑克，我在德友圈等着你！搜索俱乐部：{0}，ID:{1}，在俱乐部等着你！www.cardclub.example（下载链接）"),
            ClubName.text, ClubUtility.SelectClubID);

        UIShare.OpenShareWnd(SHARE_TYPE.ST_TEXT, StringUtility.Localize(50070017, "德友圈"), shareText, null, null, "UIClub");
    }
}
