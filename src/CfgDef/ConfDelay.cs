/*
 * Loads extension costs sorted by count and picks the row for a given count.
 */
using System.Collections.Generic;
using Cfg;
using CfgDef;

// 加时花费表：第几次加时花多少
public class ConfDelay : Singleton<ConfDelay>
{
    const string FILE = "Delay";

    List<CFG_Delay> lstDelay = new List<CFG_Delay>();

    public override bool Initiate()
    {
        lstDelay = ConfLoader.LoadRows<CFG_Delay>(FILE);
        lstDelay.Sort((a, b) => a.m_Times.CompareTo(b.m_Times));
        return lstDelay.Count > 0;
    }

    // 超过表中次数的按最后一档；表空时免费
    public CFG_Delay GetTimeCost(int times)
    {
        CFG_Delay cost = lstDelay.Find(d => d.m_Times == times);
        if (cost == null && lstDelay.Count > 0)
        {
            // Example with rows for counts 1..3: a count of 0 takes row 1 and a count of 5 takes
            // row 3. A count missing between rows also takes the last row.
            cost = times < lstDelay[0].m_Times ? lstDelay[0] : lstDelay[lstDelay.Count - 1];
        }
        // With an empty table, a new row is made with the given count, the gold type, and every
        // other field at its default.
        return cost ?? new CFG_Delay { m_Times = times, m_Type = (int)CFG_Item.ITEM_GOLD_ID };
    }
}
