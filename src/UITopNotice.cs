using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The notice bar at the top (under Anchor_Center): public notices, career rewards, the game's
/// closing time and SDK push texts. Notices wait in line and each shows for a few seconds.
/// </summary>
public class UITopNotice : MonoBehaviour
{
	const float SHOW_TIME = 5f;

	public GameObject goBack;	// 底板
	public UILabel lbNotice;

	private Queue<string> m_Queue = new Queue<string>();
	private float m_fHideTime = -1f;

	// 服务器公告
	public static void AddNotice_Public(GameProtocol.Notice_BoardCast notice)
	{
		if (notice != null)
		{
			Add(notice.content);
		}
	}

	// 生涯等级达成
	public static void AddNotice_Career(string strMsg)
	{
		Add(strMsg);
	}

	// 牌局即将结束
	public static void AddNotice_GameTimer(string strMsg)
	{
		Add(strMsg);
	}

	// SDK 推送
	public static void AddNotice_PushMessage(string strMsg)
	{
		Add(strMsg);
	}

	static void Add(string strMsg)
	{
		if (string.IsNullOrEmpty(strMsg))
		{
			return;
		}
		GameObject go = GameObject.Find("UITopNotice");
		if (go == null)
		{
			go = UIFormRes.GetUIForm("UITopNotice", "Prefab/UITopNotice", "Anchor_Center");
		}
		UITopNotice notice = go != null ? go.GetComponent<UITopNotice>() : null;
		if (notice == null)
		{
			Debug.Log("UITopNotice: " + strMsg);
			return;
		}
		notice.m_Queue.Enqueue(strMsg);
		// 没有正在显示的公告时马上显示
		if (notice.m_fHideTime < 0f)
		{
			notice.ShowNext();
		}
	}

	void Awake()
	{
		SetShown(false);
	}

	private void ShowNext()
	{
		if (m_Queue.Count == 0)
		{
			m_fHideTime = -1f;
			SetShown(false);
			return;
		}
		if (lbNotice != null)
		{
			lbNotice.text = m_Queue.Dequeue();
		}
		m_fHideTime = Time.time + SHOW_TIME;
		SetShown(true);
	}

	private void SetShown(bool bShown)
	{
		if (goBack != null)
		{
			goBack.SetActive(bShown);
		}
		if (lbNotice != null)
		{
			lbNotice.gameObject.SetActive(bShown);
		}
	}

	void Update()
	{
		if (m_fHideTime >= 0f && Time.time >= m_fHideTime)
		{
			ShowNext();
		}
	}
}
