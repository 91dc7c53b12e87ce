using UnityEngine;

/// <summary>
/// A short message over everything (under Anchor_Center_Up) that goes away by itself after a few
/// seconds; a new message replaces the one shown.
/// </summary>
public class HUDInfo : MonoBehaviour
{
	const float SHOW_TIME = 2.5f;

	public UILabel lbMsg;

	private float m_fHideTime = 0f;

	public static void ShowErrorMsg(string strMsg)
	{
		GameObject go = UIFormRes.GetUIForm("HUDInfo", "Prefab/HUDInfo", "Anchor_Center_Up");
		HUDInfo hud = go != null ? go.GetComponent<HUDInfo>() : null;
		if (hud == null)
		{
			Debug.Log("HUDInfo: " + strMsg);
			return;
		}
		hud.Show(strMsg);
	}

	private void Show(string strMsg)
	{
		if (lbMsg != null)
		{
			lbMsg.text = strMsg;
		}
		m_fHideTime = Time.time + SHOW_TIME;
		gameObject.SetActive(true);
		transform.SetAsLastSibling();
	}

	void Update()
	{
		if (Time.time >= m_fHideTime)
		{
			gameObject.SetActive(false);
		}
	}
}
