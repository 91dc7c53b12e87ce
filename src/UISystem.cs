using UnityEngine;

/// <summary>
/// The system layer under Anchor_Center (shown by the client switch): the swipe-back gesture that
/// the screens read through isGesture, and the network signal picture refreshed on each ping reply.
/// </summary>
public class UISystem : MonoBehaviour
{
	// 向右滑动超过这个距离算返回手势
	const float GESTURE_DISTANCE = 100f;
	// 超过这个时间没有收到 ping 回复算信号差
	const float PING_BAD_TIME = 25f;

	public UISprite spPing;

	// 有一次返回手势，读到的界面处理后清掉
	public bool isGesture = false;

	private float m_fDragX = 0f;
	private float m_fLastPing = -1f;

	public bool IsGesture()
	{
		bool bGesture = isGesture;
		isGesture = false;
		return bGesture;
	}

	// 收到 ping 回复
	public void RushPingPic()
	{
		m_fLastPing = Time.time;
		SetPingPic("ping_good");
	}

	void Update()
	{
		if (m_fLastPing >= 0f && Time.time - m_fLastPing > PING_BAD_TIME)
		{
			SetPingPic("ping_bad");
		}
	}

	private void SetPingPic(string strName)
	{
		if (spPing != null && spPing.spriteName != strName)
		{
			spPing.spriteName = strName;
		}
	}

	// NGUI 触摸消息
	void OnPress(bool isPressed)
	{
		m_fDragX = 0f;
	}

	void OnDrag(Vector2 delta)
	{
		m_fDragX += delta.x;
		if (m_fDragX > GESTURE_DISTANCE)
		{
			m_fDragX = 0f;
			isGesture = true;
		}
	}
}
