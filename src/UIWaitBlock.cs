using UnityEngine;

/// <summary>
/// The "please wait" overlay under Anchor_Center_Up while a request is out. It blocks the screen
/// at once; its text shows at once or after a short delay (quick replies do not flash it), and it
/// closes itself when the time-out runs out, with a message when asked for.
/// </summary>
public class UIWaitBlock : MonoBehaviour
{
	// 不立即显示时，文字在这之后出现
	const float SHOW_DELAY = 0.5f;

	public UILabel lbMsg;		// 提示文字
	public GameObject goAnim;	// 转圈
	public GameObject goMask;	// 挡住点击的全屏遮罩

	private float m_fShowTime = 0f;
	private float m_fEndTime = 0f;
	private bool m_bTimeOutTips = true;

	/// <summary>
	/// strMsg: the text; fTimeOut: seconds until it closes by itself; bTimeOutTips: say so when
	/// it times out; bShowAtOnce: show the text now rather than after a short delay; bMask: block
	/// taps on the screen below.
	/// </summary>
	public static void ShowUI(string strMsg, float fTimeOut = 8f, bool bTimeOutTips = true, bool bShowAtOnce = false, bool bMask = true)
	{
		GameObject go = UIFormRes.GetUIForm("UIWaitBlock", "Prefab/UIWaitBlock", "Anchor_Center_Up");
		UIWaitBlock block = go != null ? go.GetComponent<UIWaitBlock>() : null;
		if (block == null)
		{
			return;
		}
		block.Show(strMsg, fTimeOut, bTimeOutTips, bShowAtOnce, bMask);
	}

	public static void HideUI()
	{
		UIWaitBlock block = Find();
		if (block != null)
		{
			block.gameObject.SetActive(false);
		}
	}

	public static bool IsShowed()
	{
		UIWaitBlock block = Find();
		return block != null && block.gameObject.activeInHierarchy;
	}

	static UIWaitBlock Find()
	{
		GameObject anchor = GameObject.Find("Anchor_Center_Up");
		if (anchor == null)
		{
			return null;
		}
		Transform t = anchor.transform.Find("UIWaitBlock");
		return t != null ? t.GetComponent<UIWaitBlock>() : null;
	}

	private void Show(string strMsg, float fTimeOut, bool bTimeOutTips, bool bShowAtOnce, bool bMask)
	{
		if (lbMsg != null)
		{
			lbMsg.text = strMsg;
		}
		m_bTimeOutTips = bTimeOutTips;
		m_fEndTime = Time.time + fTimeOut;
		// 已经显示着文字时不再延迟
		bool bShowing = gameObject.activeSelf && lbMsg != null && lbMsg.gameObject.activeSelf;
		m_fShowTime = bShowAtOnce || bShowing ? Time.time : Time.time + SHOW_DELAY;
		if (goMask != null)
		{
			goMask.SetActive(bMask);
		}
		gameObject.SetActive(true);
		transform.SetAsLastSibling();
		SetTextShown(Time.time >= m_fShowTime);
	}

	private void SetTextShown(bool bShown)
	{
		if (lbMsg != null && lbMsg.gameObject.activeSelf != bShown)
		{
			lbMsg.gameObject.SetActive(bShown);
		}
		if (goAnim != null && goAnim.activeSelf != bShown)
		{
			goAnim.SetActive(bShown);
		}
	}

	void Update()
	{
		SetTextShown(Time.time >= m_fShowTime);
		if (Time.time < m_fEndTime)
		{
			return;
		}
		gameObject.SetActive(false);
		if (m_bTimeOutTips)
		{
			HUDInfo.ShowErrorMsg(StringUtility.Localize(20000010, "网络超时，请稍后再试"));
		}
	}
}
