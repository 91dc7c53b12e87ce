/*
 * One purchasable club level in the star shop. init fills name, brief, price and icon from the
 * shop config; for status 99 it shows the closed markers instead of the price. btnStarItem
 * validates the choice and asks for confirmation. OnBuy then checks jewels and sends
 * StoreBuyGoods_Req, or offers a recharge through OnBuyJewel and btnRecharge.
 */
using System;
using UnityEngine;
using GameProtocol;

public class UIClub_StarMember : MonoBehaviour
{
    private int m_ID;
    public UISprite us_ICON;
    public UILabel ul_Name, ul_Talk;
    public GameObject goMoney, goKeep, goNo_Open;
    public UILabel ul_Num;//价格
    /// <summary>
    /// Status passed to init. 99 marks the item as not open, and btnStarItem then does nothing.
    /// </summary>
    public int Keep;//判断是否开启，不是没有开启则为99 
    public void init(int _id, int isKeep)
    {
        m_ID = _id;
        Keep = isKeep;

        CfgDef.CFG_Shop cf_shop = Singleton<ConfStore>.Instance.GetClubLevelItem(m_ID);
        if (cf_shop != null)
        {
            ul_Name.text = cf_shop.m_Name;
            ul_Talk.text = cf_shop.m_Brief;
            ul_Num.text = cf_shop.m_Cost.ToString();
            us_ICON.spriteName = cf_shop.m_Icon;
        }
        goKeep.SetActive(isKeep == 99 ? true : false);
        goNo_Open.SetActive(isKeep == 99 ? true : false);
        goMoney.SetActive(isKeep == 99 ? false : true);
        ul_Num.gameObject.SetActive(isKeep == 99 ? false : true);
    }
	public void btnStarItem()
    {
        if (Keep == 99)
        {
            return;
        }
        ClubBaseInfo mClubInof = ClubManager.Instance.GetCurClubInfo(ClubUtility.SelectClubID);
        if (mClubInof != null)
        {
            CfgDef.CFG_Shop BuyGoodsInfoCF = Singleton<ConfStore>.Instance.GetClubLevelItem(m_ID);
            CfgDef.CFG_Shop cf_club = Singleton<ConfStore>.Instance.GetClubLevelItem(mClubInof.club_lvl);// 1级没有剩余的天数
            if (BuyGoodsInfoCF != null && cf_club != null)
            {
                // A club whose converted level is 1 buys without any carried-over credit, so the
                // dialog shows only the item's own days.
                if (ClubManager.Instance.ClubLvlChange(mClubInof.club_lvl) == 1)
                {
                    UIMessageBox.ShowMessage(StringUtility.Localize(20000020, "提示"), string.Format(StringUtility.Localize(30030093, "您正在购买 {0}\n有效期{1}天"), BuyGoodsInfoCF.m_Name, BuyGoodsInfoCF.m_Time), this.gameObject, "OnBuy", null);
                }
                else
                {
                    //判断购买的等级是否小于当前星级等级
                    if (m_ID < mClubInof.club_lvl)
                    {
                        string warnMsg = string.Format(StringUtility.Localize(30030111, "您已购买{0}\n无法降级购买"), cf_club.m_Name);
                        UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), warnMsg);
                        return;
                    }

                    float money2 = cf_club.m_Cost;
                    float time2 = cf_club.m_Time;
                    System.DateTime m_ExpireDate = Singleton<ServerTime>.Instance.GetDateTimeByTime32(mClubInof.expire_date);//过期日期
                    System.DateTime m_NowDate = Singleton<ServerTime>.Instance.GetDateTimeByTime32(Singleton<ServerTime>.Instance.CurServerTime);//当前的时间
                    System.TimeSpan remainDays = m_ExpireDate.Subtract(m_NowDate);//剩余的时间是，等级还剩余多久
                    float remainTime2 = remainDays.Days;
                    float money1 = BuyGoodsInfoCF.m_Cost;
                    float time1 = BuyGoodsInfoCF.m_Time;

                    // Whole remaining days of the current level are converted at the ratio of
                    // daily prices, plus 1, then truncated. Example: the current level costs 300
                    // for 30 days with 10 days left, and the new level costs 600 for 30 days. The
                    // result is (10 × 10) / 20 + 1 = 6 days of credit.
                    float remainTime1 = ((money2 / time2 * remainTime2) / (money1 / time1)) + 1;
                    int remain = (int)remainTime1;
                    // The item's days plus the credit must stay under 60; in the example 30 + 6 =
                    // 36 passes, and the dialog shows 36 total with 6 converted.
                    if (BuyGoodsInfoCF.m_Time + remain >= 60)
                    {
                        string warnMsg = StringUtility.Localize(30030183, "俱乐部星级有效期超过60天，请勿过多购买");
                        UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), warnMsg);
                        return;
                    }
                    UIMessageBox.ShowMessage(StringUtility.Localize(20000020, "提示"), string.Format(StringUtility.Localize(30030080, "您正在购买 {0}\n有效期{1}天\n(之前等级剩余天数折算为{2}天)"), BuyGoodsInfoCF.m_Name, BuyGoodsInfoCF.m_Time + remain, remain), this.gameObject, "OnBuy", null);
                }
            }
        }
    }
    public void OnBuy(UIMessageBox.Message msg)
    {
        if (msg.result == UIMessageBox.eResult.ok)
        {
            // Jewels are checked again against the item cost when the dialog is confirmed. The
            // request carries the goods id and the currently selected club id.
            if (AvatarUtility.GetPlayerJewel() >= Singleton<ConfStore>.Instance.GetClubLevelItem(m_ID).m_Cost)
            {
                StoreBuyGoods_Req data = new StoreBuyGoods_Req();
                data.goods_id = m_ID;
                data.club_id = ClubUtility.SelectClubID;//是获取的当前的俱乐部id
                NetUtility.Send(data);
            }
            else
            {
                UIMessageBox.ShowMessage(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30000003, "购买失败\n钻石不够，是否前往购买钻石？"), this.gameObject, "OnBuyJewel", null);
            }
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
        // Same pay-switch gate as the star page: when it is off, a maintenance message shows and
        // the charge form is not opened.
        bool isOpen = ClientSwitchUtility.GetSwitch(ClientSwitchType.CST_WECHAT_PAY);
        if (!isOpen)
        {
            UIMessageBox.ShowMessageOk(string.Empty, StringUtility.Localize(20000279, "充值正在维护中，请稍后..."));
            return;
        }
        UICharge target = UIFormManager.OpenForm<UICharge>();
    }
}
