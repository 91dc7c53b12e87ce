/*
 * Loads the blind-level table, sorts it by small blind, and looks rows up either by index id or by
 * small-blind value.
 */
using System.Collections.Generic;
using Cfg;
using CfgDef;

// 盲注级别表，按小盲从小到大
public class ConfBlindSet : Singleton<ConfBlindSet>
{
    const string FILE = "BlindSet";

    List<CFG_BetSet> lstBet = new List<CFG_BetSet>();

    public override bool Initiate()
    {
        lstBet = ConfLoader.LoadRows<CFG_BetSet>(FILE);
        // Sorting here makes GetAllSmallBet return small blinds in ascending order, e.g. 1, 2, 5,
        // 10.
        lstBet.Sort((a, b) => a.m_SmallBlind.CompareTo(b.m_SmallBlind));
        return lstBet.Count > 0;
    }

    // 房间的 para_id
    public CFG_BetSet GetConfByIDX(int idx)
    {
        return lstBet.Find(b => b.m_idx == idx);
    }

    public CFG_BetSet GetBetConfBySmallBet(int smallBlind)
    {
        // Linear search that returns the first match, or null when no level has that small blind.
        return lstBet.Find(b => b.m_SmallBlind == smallBlind);
    }

    public int GetConfNum()
    {
        return lstBet.Count;
    }

    public int[] GetAllSmallBet()
    {
        return lstBet.ConvertAll(b => b.m_SmallBlind).ToArray();
    }
}
