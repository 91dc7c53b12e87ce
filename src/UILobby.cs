using UnityEngine;

/// <summary>
/// The lobby: a discovery tab (UIFind) and a club tab, which shows UIClub_None when the player
/// has no club and UIClub_Have when he has; the me button opens UIMe.
/// </summary>
public class UILobby : UIForm
{
	public enum ChooseType
	{
		FIND,
		CLUB,
	}

	public UIFind uiFind;
	public UIClub_None uiClub_None;
	public UIClub_Have uiClub_Have;
	public GameObject btnFind;
	public GameObject btnClub;
	public GameObject btnMe;

	private ChooseType m_CurChoose = ChooseType.CLUB;

	void Awake()
	{
		ClubManager.CreateClubManager();
		UIEventListener.Get(btnFind).onClick = go => _ReShowLobbyUI(ChooseType.FIND);
		UIEventListener.Get(btnClub).onClick = go => _ReShowLobbyUI(ChooseType.CLUB);
		UIEventListener.Get(btnMe).onClick = go => UIFormManager.OpenForm<UIMe>(UILayerType.LATER_UP, UIForm.ShowHideDirection.right_in);
	}

	protected override void _OnShow()
	{
		_ReShowLobbyUI(m_CurChoose);
	}

	public ChooseType GetCurrentLobbyChoose()
	{
		return m_CurChoose;
	}

	public void _ReShowLobbyUI(ChooseType type)
	{
		// 俱乐部的各页叠在大厅上，回到大厅时关掉
		UIFormManager.CloseForm<UIClub>();
		m_CurChoose = type;
		uiFind.gameObject.SetActive(type == ChooseType.FIND);
		if (type == ChooseType.FIND)
		{
			uiClub_None.gameObject.SetActive(false);
			uiClub_Have.gameObject.SetActive(false);
			uiFind._Show();
		}
		else
		{
			InitClubInfo(ClubManager.Instance.curLobbyClubType);
		}
	}

	// 俱乐部页：没有俱乐部时显示创建/加入，有则显示列表
	public void InitClubInfo(ClubManager.Lobby_ClubType type)
	{
		m_CurChoose = ChooseType.CLUB;
		uiFind.gameObject.SetActive(false);
		uiClub_None.gameObject.SetActive(type == ClubManager.Lobby_ClubType.Club_None);
		uiClub_Have.gameObject.SetActive(type == ClubManager.Lobby_ClubType.Club_Have);
		if (type == ClubManager.Lobby_ClubType.Club_None)
		{
			uiClub_None._Show();
		}
		else
		{
			uiClub_Have._Show();
		}
	}
}
