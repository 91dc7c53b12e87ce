using UnityEngine;
using CfgDef;

/// <summary>
/// The note at the top saying a request came in (a room or club application); it goes away after
/// a few seconds, and a tap on it opens the matching page of the poker news.
/// </summary>
public class UIMessagrNote : MonoBehaviour
{
	const float SHOW_TIME = 3f;

	public UILabel lbNote;

	private enumPokerNewType m_Type = enumPokerNewType.Game;
	private float m_fHideTime = 0f;

	public static void ShowNote(string strNote, enumPokerNewType type)
	{
		GameObject go = UIFormRes.GetUIForm("UIMessagrNote", "Prefab/UIMessagrNote", "Anchor_Center_Up");
		UIMessagrNote note = go != null ? go.GetComponent<UIMessagrNote>() : null;
		if (note == null)
		{
			return;
		}
		note.m_Type = type;
		if (note.lbNote != null)
		{
			note.lbNote.text = strNote;
		}
		note.m_fHideTime = Time.time + SHOW_TIME;
		note.gameObject.SetActive(true);
		note.transform.SetAsLastSibling();
	}

	// 点击提示条
	void OnClick()
	{
		gameObject.SetActive(false);
		UIPokerNews.ShowTips(null, m_Type);
	}

	void Update()
	{
		if (Time.time >= m_fHideTime)
		{
			gameObject.SetActive(false);
		}
	}
}
