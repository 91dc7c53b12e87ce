/*
 * Shows up to five board cards in fixed sprite slots, hides the slots that have no card, and can
 * change the slots' atlas or reset their tint.
 */
using System.Collections.Generic;
using CfgDef;
using UnityEngine;

/// <summary>
/// 五张公共牌。牌局中由 UIGame 显示，牌局回顾（ReView、UIReviewDetail）也用它。
/// </summary>
public class CommunityPockers : MonoBehaviour
{
	public UISprite spPoker1;
	public UISprite spPoker2;
	public UISprite spPoker3;
	public UISprite spPoker4;
	public UISprite spPoker5;

	private UISprite[] Pokers
	{
		// A new array is built on each access; slot i shows card i of the list.
		get { return new UISprite[] { spPoker1, spPoker2, spPoker3, spPoker4, spPoker5 }; }
	}

	// bShowRubItem：最后一张正在搓，先显示牌背
	public void InitInfo(List<int> lstCards, bool bShowRubItem)
	{
		UISprite[] pokers = Pokers;
		for (int i = 0; i < pokers.Length; i++)
		{
			// A card value of 0 or less leaves its slot hidden, and so does any slot past the end
			// of the list.
			bool bHave = i < lstCards.Count && lstCards[i] > 0;
			pokers[i].gameObject.SetActive(bHave);
			if (bHave)
			{
				// Only the list's last card shows its back: with four cards and rubbing on, the
				// fourth slot gets poker_back.
				bool bRub = bShowRubItem && i == lstCards.Count - 1;
				pokers[i].spriteName = bRub ? "poker_back" : CardUtility.GetPokerSpriteName(lstCards[i]);
			}
		}
	}

	public void InitInfoReview(List<int> lstCards)
	{
		// With fewer than three cards the whole board object is hidden, though the slots are still
		// filled.
		gameObject.SetActive(lstCards.Count >= 3);
		InitInfo(lstCards, false);
	}

	public void HideAllPokers()
	{
		foreach (UISprite sp in Pokers)
		{
			sp.gameObject.SetActive(false);
		}
	}

	// 结算时高亮过的牌恢复原色
	public void ResetColor()
	{
		foreach (UISprite sp in Pokers)
		{
			sp.color = Color.white;
		}
	}

	public void ChanrePokerStyle(eumPokerStyle style, UIAtlas atlas)
	{
		foreach (UISprite sp in Pokers)
		{
			// The sprite names are kept, so the same names are looked up in the new atlas.
			sp.atlas = atlas;
		}
	}
}
