/*
 * Fills one profit/loss row from a month summary. TexasOrOmh 0 shows Hold'em chips, games and
 * hands on the Texas color, and any other value shows the PLO and NLO figures.
 */
using UnityEngine;

/// <summary>
// !!!老月份 详细信息！！！UI 子 显示挂物件脚本
/// </summary>
public class UIClubHistoryProfitLoss : MonoBehaviour 
{

	public UILabel ul_TotleBug;

	public UILabel ul_Games;
	
	public UILabel ul_Hands;

	public UILabel ul_Type;

	public UISprite us_TypeBg;

	Color TexasColor = new Color(25 / 255.0f, 82 / 255.0f, 153 / 255.0f);
	Color OmahaColor = new Color(146 / 255.0f, 52 / 255.0f, 70 / 255.0f);

	int lineMinWidth = 40;
	int lineMxaWidth = 260;

	public void initPor(GameProtocol.ClubRecordGeneral hg, int TexasOrOmh)
	{
		if (TexasOrOmh == 0)
		{
			us_TypeBg.color = TexasColor;
			ul_Type.text = "Texas";
			ul_TotleBug.text = hg.jettons_holdem.ToString();
			ul_Games.text = hg.games_holdem.ToString();
			ul_Hands.text = hg.hands_holdem.ToString();
		}
		else
		{
			us_TypeBg.color = OmahaColor;
			ul_Type.text = "Omaha";
			// Omaha totals are the PLO and NLO values added together.
			ul_TotleBug.text = (hg.jettons_plo + hg.jettons_nlo).ToString();
			ul_Games.text = (hg.games_plo + hg.games_nlo).ToString();
			ul_Hands.text = (hg.hands_plo + hg.hands_nlo).ToString();
		}
	}

}
