/*
 * Loads the emote table once and serves either the whole list or one row by m_idx.
 */
using System.Collections.Generic;
using Cfg;
using CfgDef;

// 互动表情表
public class ConfAction : Singleton<ConfAction>
{
    const string FILE = "Action";

    List<CFG_Action> lstAction = new List<CFG_Action>();

    public override bool Initiate()
    {
        lstAction = ConfLoader.LoadRows<CFG_Action>(FILE);
        // Reports failure when the file is missing or has no rows.
        return lstAction.Count > 0;
    }

    public List<CFG_Action> GetExpressionList()
    {
        return lstAction;
    }

    public CFG_Action GetExpressionByID(int id)
    {
        // Returns null when no row has that id; the first match wins if ids repeat.
        return lstAction.Find(a => a.m_idx == id);
    }
}
