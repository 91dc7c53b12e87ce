/*
 * Shows the selected club's chat as one label per message under ChatGrid, beside the list of
 * running games. _Show clears the club's unread chat count and redraws every line. It then fills
 * the game list from cached data and asks the server for a fresh one. OnChatUpdate from
 * ChatManager either appends a single line or redraws the whole list. m_lstLine owns every line
 * object created, so a redraw can destroy them all.
 */
using System.Collections.Generic;
using GameProtocol;
using UnityEngine;

/// <summary>
/// The club's home page in UIClub: its chat (ChatManager), a line each, and its running games
/// (UIClub_Games), asked from the server when the page opens. Opening it reads the club's chat;
/// the info button opens the club's data page. A member types a line and sends it; a voice line
/// (type 1) is fetched and played when tapped.
/// </summary>
public class UIClub_Chat : MonoBehaviour
{
	public UILabel ul_Name;			// 俱乐部名
	public UIGrid ChatGrid;
	public GameObject ChatItem;		// 聊天行模板
	public UIClub_Games uiGames;	// 进行中的牌局
	public UILabel ul_GameNum;
	public GameObject btnInfo;		// 俱乐部资料
	public GameObject btnBack;		// 回大厅
	public AudioSource audioVoice;	// 播放语音
	public UIInput uin_Chat;		// 输入的话
	public GameObject btnSend;

	/// <summary>
	/// Every line created from ChatItem, in order; its Count gives the index used to name the next
	/// line.
	/// </summary>
	private List<GameObject> m_lstLine = new List<GameObject>();

	void Awake()
	{
		UIEventListener.Get(btnInfo).onClick = OnClickInfo;
		UIEventListener.Get(btnBack).onClick = OnClickBack;
		UIEventListener.Get(btnSend).onClick = OnClickSend;
	}

	public void _Show()
	{
		// The template is hidden first so it never shows as a chat line itself.
		ChatItem.SetActive(false);
		ul_Name.text = ClubUtility.GetClubName();
		// 打开聊天即已读
		NewsMsg news = ClubManager.Instance.GetClubNews(ClubUtility.SelectClubID);
		if (news != null)
		{
			// The unread count is cleared before the news refresh calls at the end of _Show.
			news.chat_num = 0;
		}
		DrawChat();
		UpdateClubGames(ClubUtility.SelectClubID);
		ClubProtocol.SendGetGameInClubRuning(ClubUtility.SelectClubID);
		ClubManager.Instance.UpdateNews();
		ClubManager.Instance.OnUpdateClubItemNews();
	}

	// 牌局有变化
	public void UpdateClubGames(int club_id)
	{
		if (club_id != ClubUtility.SelectClubID)
		{
			return;
		}
		uiGames._Show();
		ul_GameNum.text = uiGames.GameCount.ToString();
	}

	// ChatManager 通知：isNew 时接上这一行，否则整页重画
	public void OnChatUpdate(ChatMsg msg, bool isNew)
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		// A null message or a non-new update rebuilds the list; a new message for another club is
		// dropped.
		if (msg == null || !isNew)
		{
			DrawChat();
		}
		else if (msg.club_id == ClubUtility.SelectClubID)
		{
			AddLine(msg);
			ChatGrid.Reposition();
		}
	}

	// 语音数据到了：播放
	public void OnRecvAudioData(GetVoiceInCLub_Res res)
	{
		// Plays whatever clip the AudioSource already holds; res is not read here.
		if (audioVoice)
		{
			audioVoice.Play();
		}
	}

	private void DrawChat()
	{
		// Each line is hidden before Destroy, because Destroy takes effect at the end of the frame
		// and the Reposition below runs first.
		foreach (GameObject go in m_lstLine)
		{
			go.SetActive(false);
			Destroy(go);
		}
		m_lstLine.Clear();
		ChatManager.ChatMsgList list = ChatManager.Instance().GetClubChatData(ClubUtility.SelectClubID);
		if (list != null)
		{
			foreach (ChatMsg msg in list.GetChatAllList())
			{
				AddLine(msg);
			}
		}
		ChatGrid.Reposition();
	}

	private void AddLine(ChatMsg msg)
	{
		GameObject go = NGUITools.AddChild(ChatGrid.gameObject, ChatItem);
		// Zero-pads the index to four digits: a Count of 11 gives "0011".
		go.name = string.Format("{0:D4}", m_lstLine.Count);
		go.SetActive(true);
		go.GetComponent<UILabel>().text = LineText(msg);
		// Only type 1 lines get a click handler. The lambda captures msg, so each line asks for
		// its own voice by club, sender and time.
		if (msg.type == 1)
		{
			UIEventListener.Get(go).onClick = line => ClubProtocol.SendGetVoiceInCLub(msg.club_id, msg.role_id, msg.time);
		}
		m_lstLine.Add(go);
	}

	/// <summary>
	/// Type 2 shows only the time as hours:minutes, and type 3 shows the raw text. Any other type
	/// shows "sender: text", where type 1 replaces the text with the localized voice marker. An
	/// unknown sender falls back to the role id, e.g. "1024: hi".
	/// </summary>
	private static string LineText(ChatMsg msg)
	{
		if (msg.type == 2)
		{
			return Singleton<ServerTime>.Instance.GetDateTimeByTime32(msg.time).ToString("HH:mm");
		}
		if (msg.type == 3)
		{
			return msg.msg;
		}
		RoleInfoInClub role = ClubManager.Instance.GetClubMember(msg.club_id, msg.role_id);
		string name = role != null ? role.role_name : msg.role_id.ToString();
		return name + ": " + (msg.type == 1 ? StringUtility.Localize(20000286, "[语音]") : msg.msg);
	}

	private void OnClickSend(GameObject go)
	{
		string text = uin_Chat.value;
		// Empty input is ignored, and filtered words show an error without sending; the input is
		// cleared only after a send.
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		if (Singleton<WordFilterMgr>.Instance.IsFilted(text))
		{
			HUDInfo.ShowErrorMsg(StringUtility.Localize(20000322, "有非法字符,请检查后重新输入"));
			return;
		}
		ClubProtocol.SendChatInClub(ClubUtility.SelectClubID, 0, text);
		uin_Chat.value = string.Empty;
	}

	private void OnClickInfo(GameObject go)
	{
		// Nothing happens when GetForm yields no live club form.
		UIClub club = UIFormManager.GetForm<UIClub>();
		if (club)
		{
			club._ReShowClubUI(UITypeEnum.Club_Admin);
		}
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
