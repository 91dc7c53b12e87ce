/*
 * Rebuilds the in-game record list on every refresh. Earlier rows are destroyed, and one clone of
 * the row template is made per player in the current room. Each clone is filled by TotalPlayerItem
 * and wired to open that player's info, then the grid is laid out again. Open sets isOpen and
 * refreshes; Close only hides.
 */
using System.Collections.Generic;
using GameProtocol;
using UnityEngine;

/// <summary>
/// 牌局中的战绩：房间里每个玩家一行（TotalPlayerItem），带入和输赢。
/// </summary>
public class RecordView : MonoBehaviour
{
	// 在座玩家的字色（站起、旁观的为灰）
	public static Color colorMe = Color.white;

	public GameObject goPrefab;		// 一行，带 TotalPlayerItem
	public UIGrid grItems;
	public bool isOpen = false;

	private List<GameObject> lstItems = new List<GameObject>();

	public void Open()
	{
		isOpen = true;
		gameObject.SetActive(true);
		UpdateRecordViewInfo();
	}

	public void Close()
	{
		isOpen = false;
		gameObject.SetActive(false);
	}

	public void UpdateRecordViewInfo()
	{
		foreach (GameObject go in lstItems)
		{
			Destroy(go);
		}
		lstItems.Clear();
		// The template stays inactive so only the clones show; when no room is found the list is
		// left empty.
		goPrefab.SetActive(false);
		RoomInfo room = Singleton<RoomMgr>.Instance.GetRoomInfoByRoomID();
		if (room == null)
		{
			return;
		}
		GameStatus gs = Singleton<RoomMgr>.Instance.GetCurrentGameStatus();
		for (int i = 0; i < room.roleinfo.Count; i++)
		{
			GameObject go = Instantiate(goPrefab);
			go.transform.parent = grItems.transform;
			go.transform.localScale = Vector3.one;
			// Two-digit names (Record00, Record01…) keep the rows' names ordered by index.
			go.name = string.Format("Record{0:D2}", i);
			go.SetActive(true);
			TotalPlayerItem item = go.GetComponent<TotalPlayerItem>() ?? go.AddComponent<TotalPlayerItem>();
			// The third argument is true on even row indexes.
			item.SetInfo(room.roleinfo[i], gs, i % 2 == 0);
			// 点一行看这个玩家的信息（旁观的也能看）
			int roleid = room.roleinfo[i].id;
			UIEventListener.Get(go).onClick = g => UIFormManager.GetForm<UIGame>().OnClickLooker(roleid);
			lstItems.Add(go);
		}
		grItems.Reposition();
	}
}
