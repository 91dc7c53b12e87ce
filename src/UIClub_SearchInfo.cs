/*
 * Shows the details of the club in ClubUtility.SelectSearchClub and routes the panel's buttons.
 * init stores a return type that btnBack later uses to pick a destination. _Show rebuilds the star
 * or crown icons and fills the labels and portraits, returning early if no club is selected.
 * Update turns the Android back key or a swipe gesture into btnBack, and both OnDisable and
 * btnBack reset the two portraits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameProtocol;

public class UIClub_SearchInfo : MonoBehaviour
{
    public GameObject Target;
    public UILabel ul_ClubName, ul_ClubID, ul_MemberNum, ul_ClubCity,
        ul_ClubAbout, ul_CreateTime, ul_FounderName;
    public GameObject go_ClubStar;
    /// <summary>
    /// 加入俱乐部
    /// </summary>
    public GameObject goJoin;
    /// <summary>
    /// 俱乐部星级graphic对象
    /// </summary>
    private GameObject[] StarGameObj;
    /// <summary>
    /// 俱乐部头像
    /// </summary>
    public UIPortraitComponent Portrait;
    /// <summary>
    /// 创建者头像
    /// </summary>
    public UIPortraitComponent Portrait1;

    /// <summary>
    /// 俱乐部简介
    /// </summary>
    public UILabel ul_Introduce;
    public UISprite ut_Start, ut_End;
    public StringSelectionLabel SelectLabel;
    public UITable ut_Table;

    public GameObject goBtnHonor;

    /// <summary>
    /// 返回界面类型
    /// </summary>
    private int type = 1;
    public void OnDisable()
    {
        if (Portrait)
        {
            Portrait.setDefault();
        }
        if (Portrait1)
        {
            Portrait1.setDefault();
        }
    }
    /// <summary>
    /// The type chooses btnBack's route: 1 goes back to the search view, 2 opens the news tab of
    /// UIMe, and 3 opens the club list and closes UIClub. Any other value only closes the copy
    /// label. It stays 1 if init is never called.
    /// </summary>
    public void init(int mType)
    {
        this.type = mType;
    }
    public void _Show()
    {
        if (ClubUtility.SelectSearchClub == null)
            return;
        if (Portrait)
        {
            Portrait.SetPortrait(ClubUtility.SelectSearchClub.club_icon, true);
        }
        // UIAnim is taken from the GameFramework object; _Show needs it to clone the star
        // template.
        GameObject mFramework = GameObject.Find("GameFramework");
        UIAnim mAnim = mFramework.GetComponent<UIAnim>();
       
        //每次动态生成需清除当前Star
        if (StarGameObj != null)
        {
            // Copies made by a previous _Show are destroyed first; otherwise each call would add
            // another row of icons.
            for (int i = 0; i < StarGameObj.Length; i++)
            {
                Destroy(StarGameObj[i]);
            }
            StarGameObj = null;
        }
        int nstart = 1;
        string tName = string.Empty;
        // Converted levels above 10 use the crown sprite with the ones digit as the count, so 13
        // gives 3 crowns. A level of 10 or below gives that many stars.
        if (ClubManager.Instance.ClubLvlChange(ClubUtility.SelectSearchClub.club_lvl) > 10)
        {
            tName = "club_crown";
            nstart = ClubManager.Instance.ClubLvlChange(ClubUtility.SelectSearchClub.club_lvl) % 10;
        }
        else
        {
            tName = "Star";
            nstart = ClubManager.Instance.ClubLvlChange(ClubUtility.SelectSearchClub.club_lvl);
        }

        var sp = go_ClubStar.GetComponent<UISprite>();
        if (sp != null)
        {
            sp.spriteName = tName;
            sp.MakePixelPerfect();
        }
        // The template is cloned nstart times under its own parent. The returned array is kept so
        // the next _Show can destroy the copies.
        StarGameObj = mAnim.CreateMoreObj(go_ClubStar, go_ClubStar.transform.parent.gameObject, nstart);

        ul_ClubName.text = ClubUtility.SelectSearchClub.club_name;
        ul_ClubID.text = String.Format("ID：{0}",ClubUtility.SelectSearchClub.club_id);
        CfgDef.CFG_Shop cf_shop = Singleton<ConfStore>.Instance.GetClubLevelItem(ClubUtility.SelectSearchClub.club_lvl);
        // Member count is shown as current/maximum, the maximum being m_C1_A of the level's shop
        // config. Without that config the label keeps its previous text.
        if (cf_shop != null)
        {
            ul_MemberNum.text = string.Format("{0}/{1}", ClubUtility.SelectSearchClub.num, cf_shop.m_C1_A);
        }
        ul_ClubCity.text = Singleton<ConfCity>.Instance.GetCityName(ClubUtility.SelectSearchClub.club_city);
        ul_ClubAbout.text = ClubUtility.SelectSearchClub.intro;
        System.DateTime CreateDate = Singleton<ServerTime>.Instance.GetDateTimeByTime32(ClubUtility.SelectSearchClub.create_time);
        ul_CreateTime.text = string.Format(StringUtility.Localize(30030039, "创建于{0:yyyy年MM月dd日}"), CreateDate);
        ul_FounderName.text = ClubUtility.SelectSearchClub.founder_name;
        // The join button is hidden when the player's own club data already holds this club id.
        if (ClubManager.Instance.GetCurClubInfo(ClubUtility.SelectSearchClub.club_id) != null)
        {
            goJoin.SetActive(false);
        }
        else
        {
            goJoin.SetActive(true);
        }
        if (Portrait1)
        {
            Portrait1.SetPortrait(ClubUtility.SelectSearchClub.founder_icon, true);
        }

        // The honour button appears only when achi_switch is exactly 1.
        goBtnHonor.SetActive(ClubUtility.SelectSearchClub.achi_switch == 1 ? true : false);
        // Reposition runs last so the table lays out the labels after their text has changed.
        ut_Table.Reposition();
    }
    // Update is called once per frame
    void Update()
    {
        //返回键返回
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            btnBack();
        }
        // While the intro label, ut_Start or ut_End is held down, the swipe check is skipped so
        // dragging there does not count as a back gesture. The back key above is handled before
        // this check.
        if (UICamera.IsPressed(ul_Introduce.gameObject) || UICamera.IsPressed(ut_Start.gameObject) || UICamera.IsPressed(ut_End.gameObject))
        {
            return;
        }

        //右滑返回
        UISystem uiSystem = GameObject.FindObjectOfType<UISystem>();
        if (uiSystem && uiSystem.isGesture)
        {
            // The gesture flag is cleared before going back, so one swipe triggers only one back.
            uiSystem.isGesture = false;
            btnBack();
        }
    }
    public void btnHonor()
    {
        UIHonorRule honor = UIFormManager.OpenForm<UIHonorRule>();
        if (honor)
        {
            honor.Init(1, ClubUtility.SelectSearchClub.club_id);
        }
    }
    public void btnApplyJoin()
    {
        // Switches UIClub to the apply view and forwards this panel's type to the UIClub_Add found
        // in the scene.
        UIClub mClub = Target.GetComponent<UIClub>();
        mClub._ReShowClubUI(UITypeEnum.Club_Add);
        UIClub_Add mAdd = GameObject.FindObjectOfType<UIClub_Add>();
        if (mAdd)
        {
            mAdd.init(this.type);
        }

    }
    public void btnBack()
    {
        // Back is ignored while a message box, the wait block or the screenshot overlay is
        // showing.
        if (UIFormManager.IsActive<UIMessageBox>() || UIWaitBlock.IsShowed() || UICaptureScreenshot.IsShowed())
        {
            return;
        }

        if (Portrait)
        {
            Portrait.setDefault();
        }
        if (Portrait1)
        {
            Portrait1.setDefault();
        }

        if (this.type == 1)
        {
            // Type 1 shows the screenshot overlay and waits for the end of the frame in LogicBack
            // before switching UIClub back to the search view.
            UICaptureScreenshot.ShowUI();
            StartCoroutine(LogicBack());
        }
        else if (this.type == 2)
        {
            MeManager.Instance.CurMeType = UIMeTypeEnum.News;
            UIMe mMe = UIFormManager.OpenForm<UIMe>(UILayerType.LATER_UP, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.none);
        }
        else if (this.type == 3)
        {
            UIClubList mClubList = UIFormManager.OpenForm<UIClubList>(UILayerType.LATER_UP, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.none);
            UIClub mClub = Target.GetComponent<UIClub>();
            if (mClub)
            {
                mClub.OnClose();
            }
        }
        SelectLabel.CloseCopy();
    }

    private IEnumerator LogicBack()
    {
        yield return new WaitForEndOfFrame();
        UIClub mClub = Target.GetComponent<UIClub>();
        mClub._ReShowClubUI(UITypeEnum.Search);
    }
}
