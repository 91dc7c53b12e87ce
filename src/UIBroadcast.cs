using System.Collections.Generic;
using System.Text;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The web tool's notice, shown once at start (UILogin). The JSON is one notice object or a list
/// of them, each with "title" and "content"; the list is shown together under the first title.
/// Closing it lets the login go on (UILogin.bCloseedShowBroadCast).
/// </summary>
public class UIBroadcast : UIForm
{
	public UILabel lbTitle;
	public UILabel lbContent;
	public GameObject btnClose;

	void Awake()
	{
		if (btnClose != null)
		{
			UIEventListener.Get(btnClose).onClick = OnClickClose;
		}
	}

	public void ParseAndShowJson(string strJson)
	{
		List<Dictionary<string, object>> notices = new List<Dictionary<string, object>>();
		object data = Json.Deserialize(strJson);
		if (data is Dictionary<string, object>)
		{
			notices.Add((Dictionary<string, object>)data);
		}
		else if (data is List<object>)
		{
			foreach (object item in (List<object>)data)
			{
				if (item is Dictionary<string, object>)
				{
					notices.Add((Dictionary<string, object>)item);
				}
			}
		}

		string strTitle = string.Empty;
		StringBuilder sbContent = new StringBuilder();
		foreach (Dictionary<string, object> notice in notices)
		{
			if (strTitle.Length == 0)
			{
				strTitle = GetString(notice, "title");
			}
			string strContent = GetString(notice, "content");
			if (strContent.Length == 0)
			{
				continue;
			}
			if (sbContent.Length > 0)
			{
				sbContent.Append("\n\n");
			}
			sbContent.Append(strContent);
		}

		// 没有公告内容就直接关掉
		if (sbContent.Length == 0)
		{
			OnClose();
			return;
		}
		if (lbTitle != null)
		{
			lbTitle.text = strTitle;
		}
		if (lbContent != null)
		{
			lbContent.text = sbContent.ToString();
		}
	}

	static string GetString(Dictionary<string, object> map, string key)
	{
		object value;
		return map.TryGetValue(key, out value) && value != null ? value.ToString() : string.Empty;
	}

	public void OnClickClose(GameObject go)
	{
		OnClose();
	}

	public override void OnClose()
	{
		base.OnClose();
		UILogin.bCloseedShowBroadCast = true;
	}
}
