/*
 * Draws the baccarat road from server results. UpdateSmallMahjongInfo rebuilds the shared history
 * controller and draws the newest few results. UpdateRecentLotto only rereads that same history
 * for the full list and the per-outcome counts, so it shows nothing new until an
 * UpdateSmallMahjongInfo call has run.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// 百家乐路单：主页面的最新几局和最近开奖列表
public class MahJongBroad : MonoBehaviour
{
	// 主页面只显示最新的这么多局
	const int SMALL_COUNT = 6;

	public UILabel lbSmall;
	public UILabel lbRecent;

	/// <summary>
	/// Created inline, so the history exists before any update and both labels read the same list.
	/// </summary>
	public MahjongBroadHistoryDataController m_mahjongBroadHistoryDataController = new MahjongBroadHistoryDataController();

	// 更新主页面最新开奖
	public void UpdateSmallMahjongInfo(List<RESULT_TYPE> collection)
	{
		m_mahjongBroadHistoryDataController.SetData(collection);
		List<MahjongLotto> lstData = m_mahjongBroadHistoryDataController.GetAllData();
		if (lbSmall != null)
		{
			lbSmall.text = ToRoad(lstData, SMALL_COUNT);
		}
	}

	// 把最近开奖显示出来，并数出庄、闲、和各几局
	public void UpdateRecentLotto()
	{
		if (lbRecent == null)
		{
			return;
		}
		int banker = 0, player = 0, tie = 0;
		List<MahjongLotto> lstData = m_mahjongBroadHistoryDataController.GetAllData();
		foreach (MahjongLotto data in lstData)
		{
			switch (data.GetLotteryType())
			{
				case RESULT_TYPE.BANKER_WIN: banker++; break;
				case RESULT_TYPE.PLAYER_WIN: player++; break;
				case RESULT_TYPE.TIE: tie++; break;
			}
		}
		// The counts and the road come from one list, so the totals always match the symbols
		// drawn; for example, results banker, banker, tie give 2, 0 and 1.
		lbRecent.text = string.Format(StringUtility.Localize(20000364, "{0}\n庄 {1}  闲 {2}  和 {3}"), ToRoad(lstData, lstData.Count), banker, player, tie);
	}

	// 最新的在左：庄、闲、和
	private static string ToRoad(List<MahjongLotto> lstData, int count)
	{
		StringBuilder sb = new StringBuilder();
		// Stops at whichever is shorter, so a count beyond the history gives fewer symbols, and an
		// empty history gives an empty string.
		for (int i = 0; i < lstData.Count && i < count; i++)
		{
			switch (lstData[i].GetLotteryType())
			{
				case RESULT_TYPE.BANKER_WIN: sb.Append(StringUtility.Localize(20000365, "庄")); break;
				case RESULT_TYPE.PLAYER_WIN: sb.Append(StringUtility.Localize(20000366, "闲")); break;
				// Any result other than a banker or player win, including values this switch does
				// not name, is drawn with the tie symbol.
				default: sb.Append(StringUtility.Localize(20000367, "和")); break;
			}
		}
		return sb.ToString();
	}
}
