/*
 * The lobby shows either a discovery page or a club page, and the club page picks its no-club or
 * has-club view from ClubManager's curLobbyClubType. Awake creates the manager, wires the three
 * buttons and registers the lobby as a listener, and OnDestroy unregisters it. Every tab switch
 * goes through _ReShowLobbyUI, which closes the club forms stacked over the lobby and records the
 * choice, so _OnShow reopens the same tab. Most listener callbacks are empty; an added club sets
 * the type to Club_Have and repaints the club page only while it is on screen.
 */
using UnityEngine;

/// <summary>
/// The lobby: a discovery tab (UIFind) and a club tab, which shows UIClub_None when the player
/// has no club and UIClub_Have when he has; the me button opens UIMe. As a ClubManager listener
/// the club tab follows the club list that arrives after the lobby opened (login, a join).
/// </summary>
public class UILobby : UIForm, ClubManager.Listener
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

	/// <summary>
	/// Starts on CLUB, so the first _OnShow opens the club page.
	/// </summary>
	private ChooseType m_CurChoose = ChooseType.CLUB;

	void Awake()
	{
		// The manager must exist before the buttons and AddListener below use
		// ClubManager.Instance.
		ClubManager.CreateClubManager();
		UIEventListener.Get(btnFind).onClick = go => _ReShowLobbyUI(ChooseType.FIND);
		UIEventListener.Get(btnClub).onClick = go => _ReShowLobbyUI(ChooseType.CLUB);
		UIEventListener.Get(btnMe).onClick = go => UIFormManager.OpenForm<UIMe>(UILayerType.LATER_UP, UIForm.ShowHideDirection.right_in);
		ClubManager.Instance.AddListener(this);
	}

	void OnDestroy()
	{
		// The manager may already be gone when the lobby is destroyed, so it is checked first.
		if (ClubManager.Instance != null)
		{
			ClubManager.Instance.RemoveListener(this);
		}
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
		// 俱乐部的各页叠在大厅上，回到大厅时关掉（荣誉详情藏起的大厅随之显示）
		UIFormManager.CloseForm<UIClub>();
		UIFormManager.CloseForm<UIHonor>();
		UIFormManager.CloseForm<UIHonorDetails>();
		UIFormManager.CloseForm<UIDismissClub>();
		UIFormManager.CloseForm<UIMember_info>();
		UIFormManager.CloseForm<UIHonorRule>();
		m_CurChoose = type;
		uiFind.gameObject.SetActive(type == ChooseType.FIND);
		// On FIND both club views are hidden, so only uiFind stays active.
		if (type == ChooseType.FIND)
		{
			uiClub_None.gameObject.SetActive(false);
			uiClub_Have.gameObject.SetActive(false);
			uiFind._Show();
		}
		else
		{
			// The club page takes the manager's current type, so it shows whichever view the last
			// club list set.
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

	// 俱乐部列表里来了新俱乐部（登录后的列表、加入）：俱乐部页显示列表
	public void OnAddClubItemObject(int club_id)
	{
		// The type is set even when the lobby is hidden or on the find page, so a later switch to
		// the club page shows the list.
		ClubManager.Instance.curLobbyClubType = ClubManager.Lobby_ClubType.Club_Have;
		if (IsShowed() && m_CurChoose == ChooseType.CLUB)
		{
			InitClubInfo(ClubManager.Instance.curLobbyClubType);
		}
	}

	// 未读数变了：刷新俱乐部行
	public void UpdateNews()
	{
		// activeInHierarchy is false while the lobby or the club page is hidden, so no refresh
		// happens then.
		if (uiClub_Have.gameObject.activeInHierarchy)
		{
			uiClub_Have._Show();
		}
	}

	// 有人加入、退出、被移出：俱乐部人数变了
	public void BroadcastAdminChange()
	{
		UpdateNews();
	}

	// 退出、被移出、解散时 ClubManager 重新取列表并切换大厅，其余变化大厅不显示
	public void OnRemoveClubItemObject(int club_id) { }
	public void OnAddApplyerInfoObject(ApplyerInfo applyInfo) { }
	public void ModifyClubInfo(GameProtocol.ClubBaseInfo club_info) { }
	public void BroadcastMemberChange(int club_id) { }
	public void AdvancementClubMem(GameProtocol.AdvancementClubMem res) { }
	public void UpdateClubGames(int club_id) { }
}
