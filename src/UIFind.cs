using GameProtocol;
using UnityEngine;

/// <summary>
/// The lobby's discovery tab: the last PushDiscover the server sent is kept in g_Discover for
/// when the tab opens.
/// </summary>
public class UIFind : MonoBehaviour
{
	public static PushDiscover g_Discover;

	public GameObject NoneInfo;		// 没有推送时的"暂无"

	public void _Show()
	{
		NoneInfo.SetActive(g_Discover == null);
	}

	public void OnPush(PushDiscover push)
	{
		g_Discover = push;
		_Show();
	}
}
