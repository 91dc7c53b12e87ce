/*
 * Loads the ids of the notices the current role has already viewed from PlayerPrefs into a list
 * that starts empty on each load.
 */
using System.Collections.Generic;
using UnityEngine;

// 看过的公告：按角色存在 PlayerPrefs 里（id 用逗号隔开），登录后读回
public class NoticeManager : Singleton<NoticeManager>
{
	private List<int> m_lstViewed = new List<int>();

	public void LoadViewedList()
	{
		m_lstViewed.Clear();
		GameProtocol.RoleInfo role = Singleton<PlayerMain>.Instance.MainRole;
		if (role == null)
		{
			// With no main role, the list stays cleared.
			return;
		}
		string str = PlayerPrefs.GetString("NoticeViewed_" + role.roleid, string.Empty);
		foreach (string s in str.Split(','))
		{
			int id;
			// Pieces that don't parse as integers are skipped, so missing or malformed data yields
			// no ids.
			if (int.TryParse(s, out id))
			{
				m_lstViewed.Add(id);
			}
		}
	}
}
