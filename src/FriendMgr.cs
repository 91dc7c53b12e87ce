/*
 * Keeps the server-confirmed remarks by role id, one pending remark per role until the server
 * answers, the tag ids in use, and voice mutes per room. Remark changes and other players' info
 * reach screens through Listener callbacks. The callbacks are fired from a copy of the list, so a
 * listener may remove itself during one.
 */
using System.Collections.Generic;
using CfgDef;
using GameProtocol;

/// <summary>
/// 好友备注和标签（登录时 PushRemarks 推来），查看别人信息的回复，牌局里屏蔽谁的语音。
/// 改备注先记到本地（AddLocalList），服务器确认后才生效。
/// </summary>
public class FriendMgr : Singleton<FriendMgr>
{
	public interface Listener
	{
		void OnShowOtherRoleInfo(RoleInfo mrole);
		void ChanagePlayerRemark(int iPlayerID, string strRemark, RemarkTagType reTag = RemarkTagType.NONE);
	}

	private List<Listener> lstListener = new List<Listener>();
	private Dictionary<int, Remarks> m_dicRemarks = new Dictionary<int, Remarks>();
	private Dictionary<int, Remarks> m_dicLocal = new Dictionary<int, Remarks>();	// 等服务器确认的备注
	private List<int> m_lstTag = new List<int>();									// 用过的标签
	private HashSet<string> m_setNoListen = new HashSet<string>();					// 房间号_玩家号：不听他的语音

	public void AddListener(Listener lsn)
	{
		if (!lstListener.Contains(lsn))
		{
			lstListener.Add(lsn);
		}
	}

	public void RemoveListener(Listener lsn)
	{
		lstListener.Remove(lsn);
	}

	public bool IsHaveListener(Listener lsn)
	{
		return lstListener.Contains(lsn);
	}

	/// <summary>
	/// Also drops pending edits, so a reply that arrives after this has nothing to confirm.
	/// </summary>
	public void InitFriendList(List<Remarks> lstRemarks)
	{
		m_dicRemarks.Clear();
		m_dicLocal.Clear();
		foreach (Remarks remark in lstRemarks)
		{
			m_dicRemarks[remark.role_id] = remark;
		}
	}

	public void InitRemarksTag(List<int> lstTag)
	{
		m_lstTag = new List<int>(lstTag);
	}

	public void UpdateRemarksTag(SetRemarksTag_Res res)
	{
		if (!m_lstTag.Contains(res.tag_id))
		{
			m_lstTag.Add(res.tag_id);
		}
	}

	// 没有备注（或备注已删除）时为 null
	public Remarks GetRemarkByPlayerID(int iPlayerID)
	{
		Remarks remark;
		// An entry with empty remarks and tag_id 0 counts as none and returns null; an entry with
		// only tag_id 2 is still returned.
		if (m_dicRemarks.TryGetValue(iPlayerID, out remark) && (!string.IsNullOrEmpty(remark.remarks) || remark.tag_id != 0))
		{
			return remark;
		}
		return null;
	}

	public string GetRemarkNameByPlayerID(int iPlayerID)
	{
		Remarks remark = GetRemarkByPlayerID(iPlayerID);
		return remark != null && !string.IsNullOrEmpty(remark.remarks) ? remark.remarks : null;
	}

	public RemarkTagType GetRemarkTagByPlayerID(int iPlayerID)
	{
		Remarks remark = GetRemarkByPlayerID(iPlayerID);
		return remark != null ? (RemarkTagType)remark.tag_id : RemarkTagType.NONE;
	}

	public void AddLocalList(Remarks remark)
	{
		// A second edit for the same role before the server replies replaces the first.
		m_dicLocal[remark.role_id] = remark;
	}

	public void OnRemarkSuccess(int role_id)
	{
		Remarks remark;
		if (!m_dicLocal.TryGetValue(role_id, out remark))
		{
			// With no pending edit, the reply changes nothing and no listener hears of it.
			return;
		}
		m_dicLocal.Remove(role_id);
		m_dicRemarks[role_id] = remark;
		foreach (Listener lsn in lstListener.ToArray())
		{
			lsn.ChanagePlayerRemark(role_id, remark.remarks ?? string.Empty, (RemarkTagType)remark.tag_id);
		}
	}

	public void OnRemarkFaild(int role_id)
	{
		m_dicLocal.Remove(role_id);
	}

	public void OnGetOtherRoleInfo(RoleInfo info)
	{
		foreach (Listener lsn in lstListener.ToArray())
		{
			lsn.OnShowOtherRoleInfo(info);
		}
	}

	// 是否屏蔽了他的语音（OtherRoleInfo 把它当作屏蔽标记）
	public bool GetCanListenPlayerSound(int iRoomID, int iPlayerID)
	{
		// Returns true when the pair is in the mute set. The underscore keeps room 1, player 23
		// ("1_23") apart from room 12, player 3 ("12_3").
		return m_setNoListen.Contains(iRoomID + "_" + iPlayerID);
	}

	public void AddRoomListenStatus(int iRoomID, int iPlayerID)
	{
		m_setNoListen.Add(iRoomID + "_" + iPlayerID);
	}

	public void RemoveRoomListenStatus(int iRoomID, int iPlayerID)
	{
		m_setNoListen.Remove(iRoomID + "_" + iPlayerID);
	}
}
