/*
 * Loads membership card icons and maps a vip value to its sprite name.
 */
using System.Collections.Generic;
using Cfg;
using CfgDef;

// 会员卡图标表
public class ConfVipCardPic : Singleton<ConfVipCardPic>
{
    const string FILE = "VipCardPic";

    List<CFG_VipCardPic> lstPic = new List<CFG_VipCardPic>();

    public override bool Initiate()
    {
        lstPic = ConfLoader.LoadRows<CFG_VipCardPic>(FILE);
        return lstPic.Count > 0;
    }

    // 图标的 sprite 名，没有配置时为空
    public string GetVipCardPic(int vip)
    {
        // The first match wins. A missing row or an empty file returns an empty string instead of
        // null, so callers can assign the result directly.
        CFG_VipCardPic pic = lstPic.Find(p => p.m_Vip == vip);
        return pic != null ? pic.m_Pic : string.Empty;
    }
}
