/*
 * Fills the room-info panel from the current room in RoomMgr and builds the black-list text from
 * every player with nonzero ban flags. Friend remark names are preferred over room names. The list
 * is rebuilt on open, on toggling the list and on remark-name changes.
 */
using System.Text;
using GameProtocol;
using UnityEngine;

/// <summary>
/// 房间信息：房间名、盲注、房主；黑名单页列出被房主踢出、禁止入座、禁言的玩家。
/// </summary>
public class RoomInfoItem : MonoBehaviour
{
	public UILabel lbRoomName;
	public UILabel lbInfo;
	public GameObject btnBlackList;
	public GameObject goBlackList;
	public UILabel lbBlackList;

	public bool isOpened
	{
		get { return gameObject.activeSelf; }
	}

	public bool isOpenBlackList
	{
		get { return isOpened && goBlackList.activeSelf; }
	}

	void Awake()
	{
		UIEventListener.Get(btnBlackList).onClick = go => OnClickBlackList();
	}

	public void Open()
	{
		// The panel is shown before the data check, so with no current room it opens with its
		// previous text.
		gameObject.SetActive(true);
		RoomInfo room = Singleton<RoomMgr>.Instance.GetRoomInfoByRoomID();
		if (room == null)
		{
			return;
		}
		lbRoomName.text = room.option.name;
		RoleInfoInRoom owner = Singleton<RoomMgr>.Instance.GetRoleInfoByRoleID(room.owner_id);
		lbInfo.text = StringUtility.Localize(20000100, "盲注：") + Singleton<RoomMgr>.Instance.GetSmallBlind() + "/" + Singleton<RoomMgr>.Instance.GetRoomBigBlind()
			+ "\n" + (owner != null ? Name(owner) : string.Empty);
		RushBlackList();
	}

	private void OnClickBlackList()
	{
		// Toggling also rebuilds the text, so the names shown are current.
		goBlackList.SetActive(!goBlackList.activeSelf);
		RushBlackList();
	}

	public void RushBlackList()
	{
		RoomInfo room = Singleton<RoomMgr>.Instance.GetRoomInfoByRoomID();
		StringBuilder sb = new StringBuilder();
		if (room != null)
		{
			foreach (RoleInfoInRoom role in room.roleinfo)
			{
				// Any ban bit counts, whether kick, no-seat or mute.
				if (role.ban != 0)
				{
					sb.AppendLine(Name(role));
				}
			}
		}
		// TrimEnd drops the final line break from AppendLine; with no banned players the label
		// becomes empty.
		lbBlackList.text = sb.ToString().TrimEnd();
	}

	// 备注改了：名单里的名字跟着变
	public void UpdateName(int iPlayerID, string strRemark)
	{
		RushBlackList();
	}

	private static string Name(RoleInfoInRoom role)
	{
		return Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(role.id) ?? role.name;
	}
}
