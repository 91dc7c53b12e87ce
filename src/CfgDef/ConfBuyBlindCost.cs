/*
 * Loads the buy-in fee tiers sorted by threshold and returns the fee of the highest tier reached.
 */
using System.Collections.Generic;
using Cfg;
using CfgDef;

// 买入服务费表：按买入额分档
public class ConfBuyBlindCost : Singleton<ConfBuyBlindCost>
{
    const string FILE = "BuyBlindCost";

    List<CFG_BuyBlindCost> lstCost = new List<CFG_BuyBlindCost>();

    public override bool Initiate()
    {
        lstCost = ConfLoader.LoadRows<CFG_BuyBlindCost>(FILE);
        lstCost.Sort((a, b) => a.m_Buy.CompareTo(b.m_Buy));
        return lstCost.Count > 0;
    }

    // 买入 buyNum 的服务费：不超过 buyNum 的最高一档，低于最低档不收
    public long GetBuyCost(int buyNum)
    {
        // Example with tiers 1000→10 and 5000→30: buying 500 costs 0, 3000 costs 10 and 5000 costs
        // 30. The loop can stop early because the list is sorted.
        long cost = 0;
        foreach (CFG_BuyBlindCost row in lstCost)
        {
            if (buyNum < row.m_Buy)
            {
                break;
            }
            cost = row.m_Cost;
        }
        return cost;
    }
}
