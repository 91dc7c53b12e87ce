/*
 * Loads owner permission rows and finds the one whose small blind matches exactly.
 */
using System.Collections.Generic;
using Cfg;
using CfgDef;

// 房主权限表：按房间小盲
public class ConfPromission : Singleton<ConfPromission>
{
    const string FILE = "Promission";

    List<CFG_Promission> lstPromission = new List<CFG_Promission>();

    public override bool Initiate()
    {
        lstPromission = ConfLoader.LoadRows<CFG_Promission>(FILE);
        return lstPromission.Count > 0;
    }

    public CFG_Promission GetPromission(int smallBlind)
    {
        // There is no nearest-level fallback: a small blind missing from the table gives null.
        return lstPromission.Find(p => p.m_SmallBlind == smallBlind);
    }
}
