/*
 * Loads the fee table and finds a row by iID, returning null when none matches and the first match
 * if ids repeat.
 */
using System.Collections.Generic;
using Cfg;
using CfgDef;

// 收费项目表
public class ConfFee : Singleton<ConfFee>
{
    const string FILE = "Fee";

    List<CFG_Fee> lstFee = new List<CFG_Fee>();

    public override bool Initiate()
    {
        lstFee = ConfLoader.LoadRows<CFG_Fee>(FILE);
        return lstFee.Count > 0;
    }

    public CFG_Fee GetCfgByID(int id)
    {
        return lstFee.Find(f => f.iID == id);
    }
}
