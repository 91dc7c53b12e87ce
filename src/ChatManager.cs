/*
 * Keeps each club's chat twice, as an in-memory list and as a text file that only grows, and
 * routes the server's chat pushes and history replies into both. A club's list must first be
 * registered with AddClubChatList; messages for a club without one are dropped. A live push goes
 * through ShowChatTime, then the list, then the file, then the open chat page. Only other people's
 * lines the user isn't viewing raise the unread count and play a sound. History replies are merged
 * with duplicates filtered out and never touch unread counts.
 */
using System.Collections.Generic;
using System.IO;
using GameProtocol;
using UnityEngine;

/// <summary>
/// Club chat: one list of lines a club, in the order they came, each member's line also kept in
/// a file under the club folder (AvatarUtility.GetClubRootPath) so the chat survives a restart.
/// </summary>
public class ChatManager
{
	/// <summary>
	/// Singleton.Register is given a callback that nulls this field; once that callback has run,
	/// the next Instance() call builds a fresh, empty manager.
	/// </summary>
	private static ChatManager instance;

	private Dictionary<int, ChatMsgList> m_dicClubChat = new Dictionary<int, ChatMsgList>();

	public static ChatManager Instance()
	{
		if (instance == null)
		{
			instance = new ChatManager();
			Singleton.Register(() => instance = null);
		}
		return instance;
	}

	/// <summary>
	/// The chat of one club. The file holds a line a message: time^sort_time^type^role_id^msg.
	/// </summary>
	public class ChatMsgList
	{
		public int Club_ID;

		private List<ChatMsg> m_lstChat = new List<ChatMsg>();

		private string FilePath
		{
			get { return AvatarUtility.GetClubRootPath() + "/ClubChat_" + Club_ID + ".txt"; }
		}

		public List<ChatMsg> GetChatAllList()
		{
			return m_lstChat;
		}

		public void Add(ChatMsg msg)
		{
			m_lstChat.Add(msg);
		}

		public bool Contains(ChatMsg msg)
		{
			// sort_time is left out of the match because ToChatMsg rebuilds it from the local
			// millisecond clock, so the same message fetched twice can differ there.
			return m_lstChat.Exists(c => c.time == msg.time && c.role_id == msg.role_id && c.msg == msg.msg);
		}

		public void ReadChatRec()
		{
			m_lstChat.Clear();
			if (!File.Exists(FilePath))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(FilePath))
			{
				// A count of 5 keeps any '^' inside the message in arr[4], so "5^5012^0^7^a^b"
				// gives the text "a^b". Lines with fewer than five fields are skipped, while a
				// non-numeric field makes Parse throw.
				string[] arr = line.Split(new char[] { '^' }, 5);
				if (arr.Length < 5)
				{
					continue;
				}
				ChatMsg msg = new ChatMsg();
				msg.club_id = Club_ID;
				msg.time = int.Parse(arr[0]);
				msg.sort_time = long.Parse(arr[1]);
				msg.type = int.Parse(arr[2]);
				msg.role_id = int.Parse(arr[3]);
				msg.msg = arr[4].Replace("\\n", "\n");
				m_lstChat.Add(msg);
			}
		}

		public void WriteChatRec(ChatMsg msg)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			// Each line break becomes a backslash followed by n, so every message stays on one
			// file line, which ReadChatRec relies on; a null message is stored as empty text.
			string text = (msg.msg ?? string.Empty).Replace("\n", "\\n");
			File.AppendAllText(FilePath, string.Format("{0}^{1}^{2}^{3}^{4}\n", msg.time, msg.sort_time, msg.type, msg.role_id, text));
		}

		// 只清内存（重新登录时），本地记录还在
		public void Clean_AllList()
		{
			m_lstChat.Clear();
		}

		// 连本地记录一起删
		public void DeleteChatRec()
		{
			m_lstChat.Clear();
			if (File.Exists(FilePath))
			{
				File.Delete(FilePath);
			}
		}
	}

	public void AddClubChatList(int club_id, ChatMsgList list)
	{
		m_dicClubChat[club_id] = list;
	}

	public void RemoveClubChatList(int club_id)
	{
		m_dicClubChat.Remove(club_id);
	}

	public Dictionary<int, ChatMsgList> GetClubChatLists()
	{
		return m_dicClubChat;
	}

	public ChatMsgList GetClubChatData(int club_id)
	{
		ChatMsgList list;
		m_dicClubChat.TryGetValue(club_id, out list);
		return list;
	}

	public void AddChat(int club_id, ChatMsg msg)
	{
		// Memory only: unlike OnChatInClub, nothing is written to the file, and a club without a
		// registered list is ignored.
		ChatMsgList list = GetClubChatData(club_id);
		if (list != null)
		{
			list.Add(msg);
		}
	}

	// 清空聊天记录（俱乐部资料页）
	public void CleanChat(int club_id)
	{
		ChatMsgList list = GetClubChatData(club_id);
		if (list != null)
		{
			list.DeleteChatRec();
		}
		OnChatUpdate(null, false);
	}

	// 通知打开着的聊天页：isNew 时接上这一行，否则整页重画
	public void OnChatUpdate(ChatMsg msg, bool isNew)
	{
		UIClub_Chat chat = Object.FindObjectOfType<UIClub_Chat>();
		if (chat)
		{
			chat.OnChatUpdate(msg, isNew);
		}
	}

	// 俱乐部里有人说话
	public void OnChatInClub(ChatInClub res)
	{
		ChatMsgList list = GetClubChatData(res.club_id);
		if (list == null)
		{
			return;
		}
		ChatMsg msg = ToChatMsg(res, res.club_id);
		// 隔了一段时间先插一条时间
		ClubManager.Instance.ShowChatTime(msg);
		list.Add(msg);
		list.WriteChatRec(msg);
		OnChatUpdate(msg, true);

		// Your own lines, and lines in the club whose chat page you have open, neither raise the
		// unread count nor play a sound; the news refreshes below run in every case.
		if (msg.role_id != AvatarUtility.GetPlayerID() && !IsReading(msg.club_id))
		{
			NewsMsg news = ClubManager.Instance.GetClubNews(msg.club_id);
			if (news != null)
			{
				news.chat_num++;
			}
			PlayTips(msg.club_id);
		}
		ClubManager.Instance.UpdateNews();
		ClubManager.Instance.OnUpdateClubItemNews();
		ClubManager.Instance.OnUpdateClubItem(msg.club_id);
	}

	// 自己的话已送达：这句话会和别人的一样以 ChatInClub 推回来，这里只重画聊天页
	public void OnChatInClubRes(ChatInClub_Res res)
	{
		OnChatUpdate(null, false);
	}

	// 离线时的聊天记录（未读数在 PushClubChatHistory 时已经加过）
	public void OnGetHistoryChatInClubRes(GetHistoryChatInClub_Res res)
	{
		ChatMsgList list = GetClubChatData(res.club_id);
		if (list == null)
		{
			return;
		}
		foreach (ChatInClub chat in res.chat)
		{
			ChatMsg msg = ToChatMsg(chat, res.club_id);
			// Skips lines already held, whether they arrived live or were read back from the file,
			// so a repeated history fetch adds nothing twice.
			if (!list.Contains(msg))
			{
				list.Add(msg);
				list.WriteChatRec(msg);
			}
		}
		OnChatUpdate(null, false);
		ClubManager.Instance.OnUpdateClubItem(res.club_id);
	}

	private static ChatMsg ToChatMsg(ChatInClub chat, int club_id)
	{
		ChatMsg msg = new ChatMsg();
		msg.club_id = club_id;
		msg.role_id = chat.role_id;
		msg.type = chat.type;
		msg.msg = chat.msg;
		msg.time = chat.time != 0 ? chat.time : Singleton<ServerTime>.Instance.CurServerTime;
		// 与 ClubManager.ShowChatMsg 相同：秒后面接上毫秒
		msg.sort_time = long.Parse(string.Format("{0}{1:D3}", msg.time, System.DateTime.Now.Millisecond));
		return msg;
	}

	// 正在看这个俱乐部的聊天页
	private static bool IsReading(int club_id)
	{
		return UIFormManager.IsActive<UIClub>() && ClubManager.Instance.CurClubType == UITypeEnum.Club_chat
			&& ClubUtility.SelectClubID == club_id;
	}

	// 新消息提示音：总开关开着时，俱乐部开关为 1 且不在牌桌上才响，没有开关记录的俱乐部总响
	private static void PlayTips(int club_id)
	{
		if (!Singleton<GameAudio>.Instance.bMsgTipsOn)
		{
			return;
		}
		int on;
		if (!ClubManager.Instance.Club_MsgSwitch.TryGetValue(club_id, out on) || (on == 1 && !UIFormManager.IsActive<UIGame>()))
		{
			PubAudioPlayer.SoundPlay("message", PubAudioPlayer.ePubAudioType.ui2);
		}
	}
}
