/*
 * Loads tag colors and finds the row whose m_ID equals the RemarkTagType value.
 */
using System.Collections.Generic;
using Cfg;
using CfgDef;

// 备注标签颜色表
public class ConfTagColor : Singleton<ConfTagColor>
{
    const string FILE = "TagColor";

    List<CFG_RemarkTag> lstTag = new List<CFG_RemarkTag>();

    public override bool Initiate()
    {
        lstTag = ConfLoader.LoadRows<CFG_RemarkTag>(FILE);
        return lstTag.Count > 0;
    }

    public CFG_RemarkTag GetRemarkTag(RemarkTagType tag)
    {
        // Returns null when the enum value has no row.
        return lstTag.Find(t => t.m_ID == (int)tag);
    }
}
