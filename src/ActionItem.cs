/*
 * A clickable entry in the interaction-emote list. SetInfo shows the emote's icon and price, and a
 * click then passes its CFG_Action up the hierarchy as a message. Clicks do nothing until SetInfo
 * has run.
 */
using CfgDef;
using UnityEngine;

/// <summary>
/// 互动表情列表里的一个表情：点击时把表情交给父物体上名为 msthod 的方法（OtherRoleInfo.OnChooseAction）。
/// </summary>
public class ActionItem : MonoBehaviour
{
	public UISprite spIcon;
	public UILabel lbCost;
	public string msthod;

	private CFG_Action m_Conf;
	private bool m_bEnable;

	public void SetInfo(CFG_Action conf, bool isEnable)
	{
		m_Conf = conf;
		m_bEnable = isEnable;
		spIcon.spriteName = conf.m_Action;
		spIcon.color = isEnable ? Color.white : Color.gray;
		lbCost.text = conf.m_Num > 0 ? StringUtility.ToCurrency(conf.m_Num) : StringUtility.Localize(20000133, "免费");
	}

	/// <summary>
	/// Walks from the parent up to the root and sends msthod to every ancestor on the way. Each
	/// ancestor that has the method receives the same row, and DontRequireReceiver lets the others
	/// skip it silently.
	/// </summary>
	void OnClick()
	{
		if (!m_bEnable || m_Conf == null)
		{
			return;
		}
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			t.gameObject.SendMessage(msthod, m_Conf, SendMessageOptions.DontRequireReceiver);
		}
	}
}
