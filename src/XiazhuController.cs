/*
 * Supplies the fixed chip values 1 to 5000. Every public method calls Init first, which rebuilds
 * the seven-value list, so no method depends on call order.
 */
using UnityEngine;
using GameProtocol;
using System.Collections.Generic;

public class XiazhuController : Singleton<XiazhuController>
{
    private List<int> m_playerBetList = new List<int>();//没有加上本房间的游戏币上限

    public void Init()
    {
        m_playerBetList = new List<int>()
        {
             1,
             5,
             10,
             50,
             100,
             500,
            5000,
        };
    }


    public int GetHighest()
    {
        Init();
        int highest = 1;

        // Scans from 5000 downward and returns the first value that RoomBet exceeds more than
        // tenfold. For example, RoomBet 600 gives 600 / 50 = 12, so 50. If no value qualifies, the
        // result is 1.
        for (int i = m_playerBetList.Count; i > 0; i--)
        {
                
            long ratio = AvatarUtility.RoomBet / m_playerBetList[i-1];
            if (ratio >10) 
            {
                highest = m_playerBetList[i-1];
                break;
            }
        }

        
        return highest;

    }

    public List<int> GetPotList()
    {
        Init();
        List<int> potlist = new List<int>();

        potlist.Add(m_playerBetList[0]);
        potlist.Add(m_playerBetList[1]);
        potlist.Add(m_playerBetList[2]);
        potlist.Add(m_playerBetList[3]);
        potlist.Add(m_playerBetList[4]);
        potlist.Add(m_playerBetList[5]);
        potlist.Add(m_playerBetList[6]);
        return potlist;

    }


    //直接返回T3筹码大小
    public int GetPotLowest()
    {
        Init();
        // Index 2 of the rebuilt list is always 10.
        return m_playerBetList[2];
    }
}
