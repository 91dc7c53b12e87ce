/*
 * Hold'em and Omaha slots live on one object, so setting either hand blanks the other with -2. The
 * current back sprite name is kept, so a table-style change repaints only slots that show a back.
 * The end callbacks fire at once, because nothing here animates.
 */
using CfgDef;
using UnityEngine;

/// <summary>
/// 座位上的手牌：德州两张，奥马哈四张。牌值大于 0 显示牌面，-1 显示牌背，其他不显示；
/// 自己亮出的牌上有眼睛标记（spEye）。
/// </summary>
public class PlayerPocker : MonoBehaviour
{
	public UISprite spPoker1;
	public UISprite spPoker2;
	public UISprite spEye1;
	public UISprite spEye2;
	public UISprite spOmahaPoker1;
	public UISprite spOmahaPoker2;
	public UISprite spOmahaPoker3;
	public UISprite spOmahaPoker4;
	public UISprite spOmahaEye1;
	public UISprite spOmahaEye2;
	public UISprite spOmahaEye3;
	public UISprite spOmahaEye4;

	/// <summary>
	/// The current back sprite name; ChanrePokerBackStyle switches it.
	/// </summary>
	private string m_strBack = "poker_back";

	// 亮牌标记只在亮出时显示
	void Awake()
	{
		foreach (UISprite eye in new UISprite[] { spEye1, spEye2, spOmahaEye1, spOmahaEye2, spOmahaEye3, spOmahaEye4 })
		{
			eye.gameObject.SetActive(false);
		}
	}

	public void SetPockerInfo(int card1, int card2, bool isShowAni, float fDelay, PlayChipCallBack onEnd)
	{
		SetCard(spPoker1, card1);
		SetCard(spPoker2, card2);
		// -2 hides all four Omaha slots, since only positive values and -1 are shown.
		SetOmahaCards(-2, -2, -2, -2);
		if (onEnd != null)
		{
			// onEnd runs synchronously; isShowAni and fDelay are not read.
			onEnd();
		}
	}

	public void SetOmahaPockerInfo(int card1, int card2, int card3, int card4, bool isShowAni, float fDelay, PlayChipCallBack onEnd)
	{
		SetCard(spPoker1, -2);
		SetCard(spPoker2, -2);
		SetOmahaCards(card1, card2, card3, card4);
		if (onEnd != null)
		{
			onEnd();
		}
	}

	public void HideAll()
	{
		// Goes through SetPockerInfo so that both hands are blanked.
		SetPockerInfo(-2, -2, false, 0f, null);
		foreach (UISprite eye in new UISprite[] { spEye1, spEye2, spOmahaEye1, spOmahaEye2, spOmahaEye3, spOmahaEye4 })
		{
			eye.gameObject.SetActive(false);
		}
	}

	private void SetOmahaCards(int card1, int card2, int card3, int card4)
	{
		SetCard(spOmahaPoker1, card1);
		SetCard(spOmahaPoker2, card2);
		SetCard(spOmahaPoker3, card3);
		SetCard(spOmahaPoker4, card4);
	}

	private void SetCard(UISprite sp, int card)
	{
		// For example, card 7 shows its face sprite, -1 shows the back, and 0 or -2 hide the slot.
		sp.gameObject.SetActive(card > 0 || card == -1);
		sp.spriteName = card > 0 ? CardUtility.GetPokerSpriteName(card) : m_strBack;
	}

	public void ChanrePokerBackStyle(eumTableStyle style)
	{
		// Only the green table style changes the back; every other style gets the default.
		m_strBack = style == eumTableStyle.greenStyle ? "poker_back_green" : "poker_back";
		foreach (UISprite sp in new UISprite[] { spPoker1, spPoker2, spOmahaPoker1, spOmahaPoker2, spOmahaPoker3, spOmahaPoker4 })
		{
			// Only slots whose sprite currently starts with the back name are swapped, so face-up
			// cards keep their faces.
			if (sp.spriteName.StartsWith("poker_back"))
			{
				sp.spriteName = m_strBack;
			}
		}
	}

	public void ChanrePokerStyle(eumPokerStyle style, UIAtlas atlas)
	{
		foreach (UISprite sp in new UISprite[] { spPoker1, spPoker2, spOmahaPoker1, spOmahaPoker2, spOmahaPoker3, spOmahaPoker4 })
		{
			// Only the atlas changes and style is not read, so every card and back sprite name
			// must exist in each atlas passed.
			sp.atlas = atlas;
		}
	}
}
