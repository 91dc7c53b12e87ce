/*
 * Each row holds one task or none: InitInfo stores the task and its index in the news list, and
 * SetNotMessage clears it. Every button handler returns early when no task is held, so a notice
 * row's buttons do nothing. A reply is always sent before PlayerMain is told. The refuse and
 * modify paths may detour through UIPokerNews and UIMessageSlider, which call back into
 * ClubRefuse, OnGetRoomInfo or OnModifyBack.
 */
using UnityEngine;
using CfgDef;

/// <summary>
/// One row of the poker news: a pending request (InitInfo) with agree / refuse (and, for a buy-in
/// request, modify) buttons, or a notice (SetNotMessage) with its result. Task types: 1 a player
/// asks the host for a higher buy-in limit, 2 a player asks to enter the host's room, 3 a player
/// asks to join a club. Answering sends the reply and hands the task back to PlayerMain.UpateTask
/// (1 agreed, 2 refused, 3 modified), which turns it into a notice and rebuilds the list.
/// </summary>
public class NewTipsItem : MonoBehaviour
{
	public UILabel lbInfo;		// 内容
	public UILabel lbResult;	// 通知的处理结果
	public UILabel lbTime;
	public GameObject btnAgree;
	public GameObject btnRefuse;
	public GameObject btnModify;	// 修改总带入，只有申请带入有

	private CreaterTask m_Task = null;
	private int m_iIdx = -1;	// 在 UIPokerNews.arInfo 里的位置

	// 待处理的申请
	public void InitInfo(CreaterTask task, int idx)
	{
		m_Task = task;
		m_iIdx = idx;

		string strName = task.m_strRoleName;
		// A friend remark, when one is set, replaces the applicant's own name in the text.
		string strRemark = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(task.m_iRoleID);
		if (strRemark != null)
		{
			strName = strRemark;
		}

		string strInfo = string.Empty;
		if (task.m_iTaskType == 1)
		{
			// The extra amount is m_iApplyMax minus m_iCurBuy; for example, applying for 2000 with
			// 500 already bought in shows 1500 more and a total of 2000.
			strInfo = string.Format(StringUtility.Localize(20000092, "房间:[00ccff]{0}[-]\n 玩家:[00ccff]{1}[-]\n申请再次带入[00ccff]{2}[-]记分牌，总带入提升为:[00ccff]{3}[-]"),
				task.m_strRoomName, strName, StringUtility.ToCurrency(task.m_iApplyMax - task.m_iCurBuy), StringUtility.ToCurrency(task.m_iApplyMax));
		}
		else if (task.m_iTaskType == 2)
		{
			strInfo = string.Format(StringUtility.Localize(20000193, "[6b8bb2]房间：[-][4bb9cc]{0}[-]\n[6b8bb2]玩家：[-][4bb9cc]{1}[-]\n[6b8bb2]请求进入房间。[-]"), task.m_strRoomName, strName);
		}
		else if (task.m_iTaskType == 3)
		{
			// For club tasks, m_strRoomName holds the club name shown here and m_strApplyMsg is
			// the applicant's note.
			strInfo = string.Format(StringUtility.Localize(20000233, "[6b8bb2]俱乐部：[-][4bb9cc]{0}[-]\n[6b8bb2]玩家：[-][4bb9cc]{1}[-][6b8bb2]请求加入\n附加消息{2}[-]"), task.m_strRoomName, strName, task.m_strApplyMsg);
		}
		// Only task rows show agree and refuse, and only buy-in tasks show modify; an unknown task
		// type still draws, with empty text.
		Draw(strInfo, string.Empty, task.m_iMsgTime, true, task.m_iTaskType == 1);
	}

	// 已处理的通知
	public void SetNotMessage(RoomNoteMessage msg)
	{
		m_Task = null;
		string strInfo = msg.m_strInfo;
		string strResult = msg.m_strResult ?? string.Empty;
		// Types 1, 2 and 4 rebuild the text from the room name; any other type keeps m_strInfo as
		// given.
		switch (msg.m_iMessageType)
		{
			case 1:
				strInfo = string.Format(StringUtility.Localize(20000201, "[6b8bb2]房间：[-][4bb9cc]{0}[-][6b8bb2]房主已允许你进入房间。[-]"), msg.m_strRoomName);
				break;
			case 2:
				strInfo = string.Format(StringUtility.Localize(20000202, "[6b8bb2]房间：[-][4bb9cc]{0}[-][6b8bb2]房主已拒绝你进入房间。[-]"), msg.m_strRoomName);
				break;
			case 4:
				strInfo = string.Format("[6b8bb2]房间：[-][4bb9cc]{0}[-]\n", msg.m_strRoomName) + StringUtility.Localize(20000111, "提升总带入失败");
				break;
		}
		// 房主改过的总带入
		if (msg.m_iNewMax > 0)
		{
			// Appended after a space; for example, a result text with m_iNewMax 3000 becomes that
			// text, a space and 3000 in currency format.
			strResult = strResult + " " + StringUtility.ToCurrency(msg.m_iNewMax);
		}
		// Null info becomes empty, and notice rows never show any of the three buttons.
		Draw(strInfo ?? string.Empty, strResult, msg.m_iMsgTime, false, false);
	}

	private void Draw(string strInfo, string strResult, int iTime, bool bTask, bool bModify)
	{
		if (lbInfo != null)
		{
			lbInfo.text = strInfo;
		}
		if (lbResult != null)
		{
			lbResult.text = strResult;
			// The result label is shown only on notice rows and hidden on task rows.
			lbResult.gameObject.SetActive(!bTask);
		}
		if (lbTime != null)
		{
			// The server time is converted by ServerTime and shown as month-day hour:minute.
			lbTime.text = Singleton<ServerTime>.Instance.GetDateTimeByTime32(iTime).ToString("MM-dd HH:mm");
		}
		SetButton(btnAgree, bTask, OnClickAgree);
		SetButton(btnRefuse, bTask, OnClickRefuse);
		SetButton(btnModify, bModify, OnClickModify);
	}

	private static void SetButton(GameObject go, bool bShow, UIEventListener.VoidDelegate onClick)
	{
		if (go == null)
		{
			return;
		}
		go.SetActive(bShow);
		// Assigning replaces any earlier handler, so a reused row never fires an old callback as
		// well.
		UIEventListener.Get(go).onClick = onClick;
	}

	public void OnClickAgree(GameObject go)
	{
		if (m_Task == null)
		{
			return;
		}
		// Agreeing sends the applicant's own requested maximum unchanged.
		Reply(true, m_Task.m_iApplyMax, string.Empty);
		// Reply runs first because it reads m_Task, and UpateTask then turns the task into a
		// notice.
		Singleton<PlayerMain>.Instance.UpateTask(m_Task, 1);
	}

	// 俱乐部申请先填拒绝理由（UIPokerNews 的拒绝框，确定后回到 ClubRefuse）
	public void OnClickRefuse(GameObject go)
	{
		if (m_Task == null)
		{
			return;
		}
		UIPokerNews news = UIFormManager.GetForm<UIPokerNews>();
		// A club application waits for a reason only when the news form is open; without the form
		// it is refused at once with an empty reason.
		if (m_Task.m_iTaskType == 3 && news != null)
		{
			news.OpenRefuse(this);
			return;
		}
		Reply(false, 0, string.Empty);
		Singleton<PlayerMain>.Instance.UpateTask(m_Task, 2);
	}

	public void ClubRefuse(string strReason)
	{
		if (m_Task == null)
		{
			return;
		}
		Reply(false, 0, strReason);
		Singleton<PlayerMain>.Instance.UpateTask(m_Task, 2);
	}

	// 修改总带入：滑动条按房间的默认带入为一档，不知道时先向服务器要房间数据（回来走 OnGetRoomInfo）
	public void OnClickModify(GameObject go)
	{
		if (m_Task == null || m_Task.m_iTaskType != 1)
		{
			return;
		}
		// -1 means PlayerMain does not yet know this room's minimum buy-in.
		int iMinBuy = Singleton<PlayerMain>.Instance.GetRoomMinBuyByRoomid(m_Task.m_iRoomID);
		if (iMinBuy == -1)
		{
			UIPokerNews news = UIFormManager.GetForm<UIPokerNews>();
			if (news != null)
			{
				// The row index, not a room id, is handed over, so the form can find this row in
				// arInfo when the room data arrives.
				news.SetTempRoomid(m_iIdx);
			}
			return;
		}
		OnGetRoomInfo(iMinBuy);
	}

	public void OnGetRoomInfo(int iSmallBuy)
	{
		// Nothing opens for a zero or negative step.
		if (m_Task == null || iSmallBuy <= 0)
		{
			return;
		}
		// The slider calls OnModifyBack on this GameObject by name, passing the edited task.
		UIMessageSlider.ShowSlider(m_Task, gameObject, "OnModifyBack", iSmallBuy);
	}

	// 滑动条确定：m_iApplyMax 已是房主给的总带入
	public void OnModifyBack(CreaterTask task)
	{
		// Reply reads m_Task rather than the task passed in, so this row must still hold its task
		// when the slider returns.
		Reply(true, task.m_iApplyMax, string.Empty);
		// Type 3 plus the new maximum lets PlayerMain record the host's changed amount in the
		// notice.
		Singleton<PlayerMain>.Instance.UpateTask(task, 3, task.m_iApplyMax);
	}

	private void Reply(bool bAgree, int iNewMax, string strReason)
	{
		// Callers have already checked m_Task for null; Reply does not check it again.
		CreaterTask task = m_Task;
		if (task.m_iTaskType == 1)
		{
			GameProtocol.ApplyMaxBuyToHouseOwner_Res res = new GameProtocol.ApplyMaxBuyToHouseOwner_Res();
			res.applyerid = task.m_iRoleID;
			res.code = bAgree ? 0 : 1;
			// A refusal sends 0 as the new maximum.
			res.newMax = iNewMax;
			NetUtility.Send(res, task.m_iRoomID, 1, string.Empty);
		}
		else if (task.m_iTaskType == 2)
		{
			GameProtocol.ApplyEnterRoom_Res res = new GameProtocol.ApplyEnterRoom_Res();
			res.applyer_id = task.m_iRoleID;
			res.room_id = task.m_iRoomID;
			res.code = bAgree ? 0 : 1;
			NetUtility.Send(res, task.m_iRoomID, 1, string.Empty);
		}
		else if (task.m_iTaskType == 3)
		{
			// 俱乐部申请：m_iRoomID 是俱乐部 id
			ClubOptErrorCode code = bAgree ? ClubOptErrorCode.CLUBOPT_RETURN_OK : ClubOptErrorCode.CLUBOPT_RETURN_ADMIN_DISAGREE;
			// The reason text is sent only for club tasks; the room replies carry no reason.
			ClubProtocol.SendVerifyJoinClub((int)code, task.m_iRoomID, task.m_iRoleID, strReason);
		}
	}
}
