/*
 * Shows one recharge offer from its configuration entry and starts an Android payment for it
 * through ZSDK when tapped.
 */
using UnityEngine;

public class UICharge_Member :MonoBehaviour
{
    CfgDef.CFG_Charge cfgCharge = new CfgDef.CFG_Charge();
    /// <summary>
    /// 充值实例ID
    /// </summary>
    public int m_ID;
    public UILabel ul_Name;
    public UILabel ul_Desc;
    public UILabel ul_Num;
    public UISprite us_ICON;

    public bool bInGameShop;


    public void init() 
    {
        cfgCharge = ConfCharge.Instance.GetChargeItem(m_ID);
        // If the id has no entry, the item is hidden.
        if (cfgCharge == null)
        {
            gameObject.SetActive(false);
            return;
        } 
        ul_Name.text = cfgCharge.m_Name;
        ul_Desc.text = cfgCharge.m_Brief;
        ul_Num.text = cfgCharge.m_Price;
        // Prefixes the price with the localized currency symbol.
        ul_Num.text = StringUtility.Localize(10000145, "￥") + " " + ul_Num.text;
        us_ICON.spriteName = cfgCharge.m_Icon;
    }

    public void btnChargeItem()
    {
        // Uses the cfgCharge loaded by init, so init must run first.
        ZSDK.Instance.ZSDKStartPayAndroid(m_ID, LoginMgr.LanguageID, cfgCharge.m_Name, StringUtility.Localize(10000145,"￥"), cfgCharge.m_Price);
    }
}
