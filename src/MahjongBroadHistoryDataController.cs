/*
 * Keeps the baccarat results newest first, rebuilds them whole on each SetData call and hands out
 * its live list.
 */
using System.Collections.Generic;

// 百家乐开奖历史，最新的一局在前
public class MahjongBroadHistoryDataController
{
	private List<MahjongLotto> m_lstData = new List<MahjongLotto>();

	// 按服务器给的输赢列表（旧的在前）重建历史；列表不带点数
	public void SetData(List<RESULT_TYPE> collection)
	{
		m_lstData.Clear();
		// Walks backwards, so input [banker, player, tie] (oldest first) is stored as [tie,
		// player, banker]; an empty input leaves the history empty.
		for (int i = collection.Count - 1; i >= 0; i--)
		{
			m_lstData.Add(new MahjongLotto(collection[i], RESULT.FINISH));
		}
	}

	public List<MahjongLotto> GetAllData()
	{
		return m_lstData;
	}

	// 最新一局，没有开过奖为 null
	public MahjongLotto GetCurerFirstData()
	{
		return m_lstData.Count > 0 ? m_lstData[0] : null;
	}
}
