/*
 * Club star-level shop page. Start builds one UIClub_StarMember item per club level config entry,
 * _Show fills in the current level, expiry date and the player's jewels, and ConfirmSave turns a
 * purchase response into a message. A not-enough-jewels reply offers a recharge, which opens the
 * charge form only when the pay switch is on. The Android back key or a swipe returns UIClub to
 * its admin view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameProtocol;

public class UIClub_Star : MonoBehaviour
{
    public GameObject Target;
    public UILabel ul_CurClubLvl, ul_Expire_date, ul_MoneyNum;//当前等级,有效期至，钻石
    public GameObject uiStarItemList, uiStarItem;
    public GameObject NoneInfo;//暂无信息
    /// <summary>
    /// Items created in Start. Their count goes to UIAnim.UpdateNoneObj along with the grid and
    /// NoneInfo.
    /// </summary>
    private List<GameObject> StarObjList = new List<GameObject>();
    // Use this for initialization
    void Start()
    {
        // The template is hidden so only clones appear in the grid. The list is built once in
        // Start, not on each _Show.
        uiStarItem.SetActive(false);
        UIGrid myTable = uiStarItemList.GetComponent<UIGrid>();
        IEnumerator<KeyValuePair<int, CfgDef.CFG_Shop>> items = Singleton<ConfStore>.Instance.GetClubLevelConf().GetEnumerator();
        while (items.MoveNext())
        {
            // Entries with status 50 are skipped. Every other status, including 99, gets an item,
            // which UIClub_StarMember shows as open or closed.
            if (items.Current.Value.m_status != 50)//过滤销售没有开始 只处理显示
            {
                GameObject StarItem = GameObject.Instantiate(uiStarItem);
                // Each clone's name gets the config ID appended, and its local transform is reset
                // after reparenting.
                StarItem.name = StarItem.name + items.Current.Value.m_ID.ToString();
                StarItem.transform.parent = uiStarItemList.transform;
                StarItem.transform.localPosition = Vector3.zero;
                StarItem.transform.localRotation = Quaternion.identity;
                StarItem.transform.localScale = Vector3.one;
                StarItem.SetActive(true);
                UIClub_StarMember mStarMember = StarItem.GetComponent<UIClub_StarMember>();
                mStarMember.init(items.Current.Value.m_ID, items.Current.Value.m_status);
                StarObjList.Add(StarItem);
            }
        }
        GameObject mFramework = GameObject.Find("GameFramework");
        UIAnim mAnim = mFramework.GetComponent<UIAnim>();
        mAnim.UpdateNoneObj(StarObjList.Count, myTable, NoneInfo);
       
    }

    // Update is called once per frame
    void Update()
    {
        //返回键返回
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            btnBack();
        }

        //右滑返回
        UISystem uiSystem = GameObject.FindObjectOfType<UISystem>();
        if (uiSystem && uiSystem.isGesture)
        {
            uiSystem.isGesture = false;
            btnBack();
        }
    }
    public void _Show()
    {
        OnUpdateClubStar();
    }
    public void OnUpdateClubStar()
    {
        // Requires the selected club and its level config to exist; each GetCurClubInfo call looks
        // the club up again.
        ul_CurClubLvl.text = Singleton<ConfStore>.Instance.GetClubLevelItem(ClubManager.Instance.GetCurClubInfo(ClubUtility.SelectClubID).club_lvl).m_Name;
        // An expire_date of -1 is shown as an empty label.
        if (ClubManager.Instance.GetCurClubInfo(ClubUtility.SelectClubID).expire_date != -1)
        {
            System.DateTime m_NowDate = Singleton<ServerTime>.Instance.GetDateTimeByTime32(ClubManager.Instance.GetCurClubInfo(ClubUtility.SelectClubID).expire_date);
            string endstr = string.Format(StringUtility.Localize(30030072, "有效期至：{0:yyyy/MM/dd}"), m_NowDate);
            ul_Expire_date.text = endstr;
        }
        else
        {
            ul_Expire_date.text = string.Empty;
        }

        ul_MoneyNum.text = AvatarUtility.GetPlayerJewel().ToString();
    }
    public void ConfirmSave(StoreBuyGoods_Res res)
    {
        // 0 is success, and each of the three listed failure codes has its own message. Only the
        // not-enough-jewels message asks a question, answered in OnBuyJewel. Any other code shows
        // the generic failure.
        switch (res.code)
        {
            case 0:
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30000006, "购买成功！"));
                break;
            case 402000:
                UIMessageBox.ShowMessage(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30000003, "购买失败，钻石不够，请购买钻石。"), this.gameObject, "OnBuyJewel", null);
                break;
            case 402001:
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30000004, "购买失败，没有找到指定商品。"));
                break;
            case 402002:
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30000005, "购买失败，目前会员等级高于欲购买的会员等级，无法购买。"));
                break;
            default:
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30000001, "购买失败"));
                break;
        }
    }
    public void OnBuyJewel(UIMessageBox.Message msg)
    {
        if (msg.result == UIMessageBox.eResult.ok)
        {
            btnRecharge();
        }
    }
    public void btnRecharge()
    {
        // Recharge is blocked with a maintenance message when the CST_WECHAT_PAY client switch is
        // off.
        bool isOpen = ClientSwitchUtility.GetSwitch(ClientSwitchType.CST_WECHAT_PAY);
        if (!isOpen)
        {
            UIMessageBox.ShowMessageOk(string.Empty, StringUtility.Localize(20000279, "充值正在维护中，请稍后..."));
            return;
        }
        UICharge target = UIFormManager.OpenForm<UICharge>();
    }
    public void btnBack()
    {
        // Ignored while a dialog or overlay is up. Otherwise the screenshot overlay is shown, and
        // LogicBack switches UIClub to the admin view after the frame ends.
        if (UIFormManager.IsActive<UIMessageBox>() || UIWaitBlock.IsShowed() || UICaptureScreenshot.IsShowed())
        {
            return;
        }
        UICaptureScreenshot.ShowUI();
        StartCoroutine(LogicBack());
    }

    private IEnumerator LogicBack()
    {
        yield return new WaitForEndOfFrame();
        UIClub mClub = Target.GetComponent<UIClub>();
        mClub._ReShowClubUI(UITypeEnum.Club_Admin);
    }
}
