/*
 * Fills one review row from a CFG_ReRoleInfo: display name, hand type or the localized fold text,
 * a signed and colored win amount, and up to four hand-card sprites whose brightness shows which
 * hand cards made the final five.
 */
using System.Collections.Generic;
using CfgDef;
using UnityEngine;

/// <summary>
/// 牌局回顾里的一名玩家：名字、牌型、输赢、手牌；组成牌型的五张（m_lstCard 在手牌之后）里的手牌亮显，
/// 弃牌的变灰。
/// </summary>
public class ReViewItem : MonoBehaviour
{
	public UILabel lbName;
	public UILabel lbCardType;
	public UILabel lbWinNum;
	public UISprite spCard1;
	public UISprite spCard2;
	public UISprite spCard3;
	public UISprite spCard4;

	public void SetReviewInfo(CFG_ReRoleInfo info, bool isOmaha, List<int> lstCommunity, UIAtlas atlas = null)
	{
		// A friend remark name takes precedence; the room name is used only when no remark is
		// returned.
		lbName.text = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(info.m_RoleId) ?? info.m_RoleName;
		lbCardType.text = info.m_isFold != 0 ? StringUtility.Localize(20000052, "弃牌") : info.m_CardType;
		// Only positive amounts get the "+" and the red tint; zero and losses get the green tint
		// with no added sign.
		lbWinNum.text = (info.m_WinNum > 0 ? "[ff5f5f]+" : "[58d68d]") + StringUtility.ToCurrency(info.m_WinNum) + "[-]";

		int iHand = isOmaha ? 4 : 2;
		// Everything after the hand cards counts as the best five. For Hold'em [h1,h2,b1..b5] the
		// range is b1..b5. With no extra cards the list stays empty, so no hand card is dimmed.
		List<int> lstBest = info.m_lstCard.Count > iHand ? info.m_lstCard.GetRange(iHand, info.m_lstCard.Count - iHand) : new List<int>();
		UISprite[] cards = { spCard1, spCard2, spCard3, spCard4 };
		for (int i = 0; i < cards.Length; i++)
		{
			int card = i < iHand && i < info.m_lstCard.Count ? info.m_lstCard[i] : 0;
			// Hold'em hides the third and fourth sprites; hand cards missing from the list show
			// the card back.
			cards[i].gameObject.SetActive(i < iHand);
			cards[i].spriteName = card > 0 ? CardUtility.GetPokerSpriteName(card) : "poker_back";
			cards[i].color = info.m_isFold != 0 || (lstBest.Count > 0 && !lstBest.Contains(card)) ? Color.gray : Color.white;
			if (atlas != null)
			{
				cards[i].atlas = atlas;
			}
		}
	}
}
