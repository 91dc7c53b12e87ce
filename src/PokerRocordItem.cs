using System.Collections;
using UnityEngine;

/// <summary>
/// The poker records page: the hands the player bookmarked, as the web tool lists them.
/// </summary>
public class PokerRocordItem : MonoBehaviour
{
	public UILabel lbContent;

	private WWW mWeb = null;

	public void Init()
	{
		CloseWeb();
		StartCoroutine(crLoad());
	}

	IEnumerator crLoad()
	{
		lbContent.text = StringUtility.Localize(20000237, "Loading...");
		mWeb = new WWW(TagDef.GetPokerRecordCollectUrl() + "/list/" + AvatarUtility.GetPlayerID());
		WWW web = mWeb;
		yield return web;
		if (mWeb == web)
			lbContent.text = string.IsNullOrEmpty(web.error) ? web.text : web.error;
	}

	public void CloseWeb()
	{
		mWeb = null;
		StopAllCoroutines();
	}
}
