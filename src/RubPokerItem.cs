/*
 * Shows the card being rubbed and the rubbing player's name, then counts down each frame to the
 * end time until hidden.
 */
using GameProtocol;
using UnityEngine;

/// <summary>
/// 搓牌：显示正在搓的那张牌和搓牌的人，到时间或亮牌后 UIGame 收起。
/// </summary>
public class RubPokerItem : MonoBehaviour
{
	public UISprite spPoker;
	public UILabel lbName;
	public UILabel lbTimer;

	private int m_iEndTime;

	public void InitPokerInfo(int iValue, bool bMain, int iEndTime, bool bScreenH, string sName)
	{
		m_iEndTime = iEndTime;
		// The face is shown only when bMain is true; otherwise the card back.
		spPoker.spriteName = bMain ? CardUtility.GetPokerSpriteName(iValue) : "poker_back";
		lbName.text = sName;
	}

	public void HidePokerInfo()
	{
		m_iEndTime = 0;
	}

	// 位置变化没有数据可用：保持原样
	public void ChangeBGPos(RubChangeCardPos newpos)
	{
	}

	void Update()
	{
		// A zero end time stops the countdown and the label keeps its last text; a passed end time
		// shows 0.
		if (m_iEndTime > 0)
		{
			lbTimer.text = Mathf.Max(0, m_iEndTime - Singleton<ServerTime>.Instance.CurServerTime).ToString();
		}
	}
}
