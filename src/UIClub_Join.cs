using UnityEngine;

/// <summary>
/// The join panel of UIClub (UIClub_None's join button): a club id or name is searched
/// (LookupClub); the results show in UISearch, whose back returns here.
/// </summary>
public class UIClub_Join : MonoBehaviour
{
	public UIInput uin_Search;
	public GameObject btnSearch;
	public GameObject btnBack;		// 回大厅

	void Awake()
	{
		UIEventListener.Get(btnSearch).onClick = go => Search();
		UIEventListener.Get(btnBack).onClick = OnClickBack;
	}

	public void _Show()
	{
	}

	private void Search()
	{
		string key = uin_Search.value.Trim();
		if (key.Length == 0)
		{
			return;
		}
		UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8f, true, false, true);
		ClubProtocol.SendLookupClub(key);
	}

	private void OnClickBack(GameObject go)
	{
		UILobby lobby = UIFormManager.OpenForm<UILobby>(UILayerType.LATER_DOWN, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.right_out, UIAnchorType.CENTER, true, null, true);
		if (lobby)
		{
			lobby._ReShowLobbyUI(UILobby.ChooseType.CLUB);
		}
	}
}
