/*
 * Fills one monthly summary row with its month and year and adds profit/loss child rows. A Texas
 * row is added if there were Hold'em games, and an Omaha row if PLO plus NLO games is above zero.
 * A month with both rows gets a taller line and collider.
 */
using UnityEngine;

/// <summary>
///  老 月份 统计UI 显示挂脚本
/// </summary>
public class UIClubHistoryOldMonth : MonoBehaviour 
{
	public UILabel ul_Month;
	public UILabel ul_Year;

	public UISprite us_Line;

	public UIGrid grid;

	public GameObject goProfitLoss;

	public void initPor(GameProtocol.ClubRecordGeneral hg)
	{
		// The template stays hidden, and only its clones are activated.
		goProfitLoss.SetActive(false);
		ul_Month.text = hg.month.ToString();
		// Two-digit months get tighter letter spacing.
		if (hg.month > 9)
		{
			ul_Month.spacingX = -5;
		}
		ul_Year.text = hg.year.ToString();
		int _num = 0;
		if (hg.games_holdem > 0)
		{
			GameObject go = GameObject.Instantiate(goProfitLoss);
			go.transform.parent = grid.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;

			UIClubHistoryProfitLoss profitLoss = go.GetComponent<UIClubHistoryProfitLoss>();
			profitLoss.initPor(hg, 0);

			go.SetActive(true);
			_num ++;
		}
		if (hg.games_plo + hg.games_nlo > 0)
		{
			GameObject go = GameObject.Instantiate(goProfitLoss);
			go.transform.parent = grid.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;

			UIClubHistoryProfitLoss profitLoss = go.GetComponent<UIClubHistoryProfitLoss>();
			profitLoss.initPor(hg, 1);

			go.SetActive(true);
			_num ++;
		}
		// With both rows, the line grows by 60. The collider grows by 70 while its center drops by
		// 35, so its top edge stays put and only its bottom moves down.
		if (_num >= 2)
		{
			us_Line.height += 60;
			BoxCollider bcd = gameObject.GetComponent<BoxCollider>();
			if (bcd)
			{
				bcd.center = new Vector3(bcd.center.x, bcd.center.y - 35.0f, bcd.center.z);
				bcd.size = new Vector3(bcd.size.x, bcd.size.y + 70.0f, bcd.size.z);
			}
		}
		grid.Reposition();
	}
}
