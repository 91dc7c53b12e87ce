/*
 * Keeps one running total per betting area, keyed by XIA_ZHU, and reads each total back with a
 * default of zero.
 */
using System.Collections.Generic;
using GameProtocol;

// 百家乐桌上各下注区的总注
public class AllBetDataCtrl : Singleton<AllBetDataCtrl>
{
	private Dictionary<XIA_ZHU, int> m_dicBet = new Dictionary<XIA_ZHU, int>();

	// 某下注区的总注，没人下过为 0
	public int GetBetByType(XIA_ZHU type)
	{
		int total;
		return m_dicBet.TryGetValue(type, out total) ? total : 0;
	}
}
