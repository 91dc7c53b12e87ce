/*
 * Shows a club's game history in two tabs that a slider switches between: recent games and monthly
 * summaries. Each tab sends its own request and stores its mode in UI_type, and OnPush and
 * OnOldMonthPush drop replies meant for the other tab. Recent games are sorted newest first and
 * drawn as a sliding window of rows. Update polls the scrollbar every frame and loads up to ten
 * records above or below the window, and ClearChatList trims the row list back to fifty once it
 * passes sixty. Monthly summaries are built all at once as UIClubHistoryOldMonth rows in a table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///
// !!!====俱乐部战绩===
/// </summary>
public class UIClubHistory : UIForm
{
	/// <summary>
	/// Number of records added by one upward or downward load.
	/// </summary>
	private const int MAX_ADD_NUM = 10;
	/// <summary>
	/// Row count that ClearChatList trims the list back to once it holds more than 60 rows.
	/// </summary>
	private const int MAX_NUM = 50;

	/// <summary>
	/// Weekday labels indexed by DateTime.DayOfWeek, so index 0 is Sunday. InitHistoryUi rebuilds
	/// them each time it runs.
	/// </summary>
	private string[] strWeekday;

	public GameObject uiItem;
	// 主页面
	public GameObject NoneInfo;
	public UIGrid uiGrid;
	private int iYear;
	private int iMonth;
	private int iMaxYear;
	private int iMaxMonth;
	private int iMinYear;
	private int iMinMonth;
	/// <summary>
	/// Rows currently in the grid. CompareTo keeps them sorted newest first, so index 0 is the
	/// newest row shown and the last index is the oldest.
	/// </summary>
	private List<GameObject> mList = new List<GameObject>();
	public UIScrollBar sbList;

	Color cChoose = new Color(83 / 255.0f, 191 / 255.0f, 226 / 255.0f);
	Color cNotChoose = new Color(107 / 255.0f, 139 / 255.0f, 178 / 255.0f);

	/// <summary>
	/// Direction of the last load: 1 after LoadRec_Down and 0 after LoadRec_Up. ClearChatList trims
	/// rows from the end opposite to that direction.
	/// </summary>
	private int up_down = 0;


	public GameObject goFrist7Day;
	public GameObject goFristOldMonth;

	public GameObject go7DayPanel;
	public GameObject goOldMonth;

	public UISlider sdOldMonthOr7Day;
	public UILabel lbOldMonth;
	public UILabel lb7Day;
	/// <summary>
	/// ResetSlideerToZero and ResetSlideerToOne clear this just before they move the slider, so the
	/// next OnChooseGameType call is skipped once and sets it back to true.
	/// </summary>
	bool isChangeSlider;

	public UITable Table_Old_M_Panel;
	public GameObject goOld_M_Item;
	public GameObject goNoneInfo;

	public GameObject go7DayNoneData;
	public GameObject goOldMonthNoneData;

	public Animation m_Anim;

	/// <summary>
	/// 0 while the recent tab is active and 1 while the monthly tab is active. It decides which
	/// reply handler accepts data.
	/// </summary>
	private int UI_type;

	// 近七天 相关内容
	GameProtocol.GetClubHistoryRecord_Res m_Data = null;
	private int m_Num = 0;
	/// <summary>
	/// Half-open range [up_RecIndex, down_RecIndex) of AllHistoryRecord that currently has rows in
	/// mList.
	/// </summary>
	private int up_RecIndex, down_RecIndex;
	/// <summary>
	/// The same list object as the last accepted reply's record list, after OnPush has sorted it
	/// newest first.
	/// </summary>
	private List<GameProtocol.HistoryRecord_InClub> AllHistoryRecord = new List<GameProtocol.HistoryRecord_InClub>();
	public static bool m_bForceRefeash = false;

	// 老 月份 数据

	private List<GameObject> mOldList = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
    }

	public void InitHistoryUi(bool isAgainIn = true)
	{
		// When true, both tab headers go back to their starting places: recent at x 0 and monthly
		// at x 640. When false, they stay where the switch animation will move them.
		if (isAgainIn)
		{
			goFrist7Day.SetActive(true);
			goFristOldMonth.SetActive(false);
			Vector3 goFrist7Day_x = goFrist7Day.transform.localPosition;
			goFrist7Day_x.x = 0;
			goFrist7Day.transform.localPosition = goFrist7Day_x;
			Vector3 goFristOldMonth_x = goFristOldMonth.transform.localPosition;
			goFristOldMonth_x.x = 640;
			goFristOldMonth.transform.localPosition = goFristOldMonth_x;
		}
		go7DayPanel.SetActive(true);
		goOld_M_Item.SetActive(false);
		this.strWeekday = null;
		this.strWeekday = new string[7];
		strWeekday[0] = StringUtility.Localize((int)GameProtocol.StringDef.STR_RIHUI_WEEKDAY1, "周日");
		strWeekday[1] = StringUtility.Localize((int)GameProtocol.StringDef.STR_RIHUI_WEEKDAY2, "周一");
		strWeekday[2] = StringUtility.Localize((int)GameProtocol.StringDef.STR_RIHUI_WEEKDAY3, "周二");
		strWeekday[3] = StringUtility.Localize((int)GameProtocol.StringDef.STR_RIHUI_WEEKDAY4, "周三");
		strWeekday[4] = StringUtility.Localize((int)GameProtocol.StringDef.STR_RIHUI_WEEKDAY5, "周四");
		strWeekday[5] = StringUtility.Localize((int)GameProtocol.StringDef.STR_RIHUI_WEEKDAY6, "周五");
		strWeekday[6] = StringUtility.Localize((int)GameProtocol.StringDef.STR_RIHUI_WEEKDAY7, "周六");
		System.DateTime CurrentTime = Singleton<ServerTime>.Instance.GetDateTimeByTime32(Singleton<ServerTime>.Instance.CurServerTime);
		// The template row stays hidden, and AddItem activates only its clones.
		uiItem.SetActive(false);

		// 请求近期 战绩
		GameProtocol.GetClubHistoryRecord_Req _req = new GameProtocol.GetClubHistoryRecord_Req();
		_req.club_id = ClubUtility.SelectClubID;
		// The reply comes back through OnPush, which draws it only while UI_type is 0.
		NetUtility.Send(_req);

		NoneInfo.SetActive(false);
		go7DayNoneData.SetActive(false);
		isChangeSlider = true;
		sdOldMonthOr7Day.value = 0;
		// Set to 0 so that OnPush accepts recent-game replies and OnOldMonthPush ignores monthly
		// ones.
		UI_type = 0;
	}

	public void InitOldMonthHistoryUi()
	{
		goOldMonth.SetActive(true);
		goOldMonthNoneData.SetActive(false);

		// 请求 老 总账 
		GameProtocol.GetClubHistoryRecordGeneral_Req _req = new GameProtocol.GetClubHistoryRecordGeneral_Req();
		_req.club_id = ClubUtility.SelectClubID;
		NetUtility.Send(_req);
		// Set to 1 so that OnOldMonthPush accepts the reply and OnPush ignores recent-game
		// replies.
		UI_type = 1;
	}

    // Update is called once per frame
    void Update()
    {
		// On Android the back key closes the form.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			OnClose();
		}

		UISystem _gesture = FindObjectOfType(typeof(UISystem)) as UISystem;
		if (_gesture && _gesture.isGesture == true)
		{
			// The shared gesture flag is cleared before closing, so one gesture closes the form
			// only once.
			_gesture.isGesture = false;
			OnClose();
		}
		// 检测拖动条
		onDragFinished();

    }

	public override void OnClose()
	{
		mDirection = ShowHideDirection.right_out;
		isDestroy = true;
		base.OnClose();
	}

	public void ResPotion()
	{
		// Scrolls back to the start and resets the panel's clip x to 0.
		sbList.value = 0;
		UIPanel uipanel = go7DayPanel.GetComponent<UIPanel>();
		if (uipanel)
		{
			Vector4 finalClipRegion = uipanel.finalClipRegion;
			finalClipRegion.x = 0;
			uipanel.baseClipRegion = finalClipRegion;
		}
	}

	public void OnPush(GameProtocol.GetClubHistoryRecord_Res data)
	{
		// Replies that arrive while the monthly tab is active are dropped.
		if (data == null || UI_type == 1) return;
		// An empty reply hides both panels and shows the no-data hint, and leaves the rows already
		// in mList untouched.
		if (data.record.Count <= 0)
		{
			go7DayPanel.SetActive(false);
			goOldMonth.SetActive(false);
			go7DayNoneData.SetActive(true);
			return;
		}
		// A fresh reply with the very games shown is treated as unchanged and skipped; a replay of
		// m_Data (LookMeCreateGames) is drawn again.
		if (m_Data != null && data != m_Data && data.record.Count == m_Data.record.Count && data.record.TrueForAll(r => m_Data.record.Exists(o => o.id == r.id))) return;
		m_Data = data;
		// 清空列表
		foreach (GameObject obj in mList)
		{
			if (obj != null)
			{
				obj.SetActive(false);
				GameObject.Destroy(obj);
			}
		}
		mList.Clear();


		// Sorts the reply's list in place, newest first. AllHistoryRecord is this same list, and
		// AddItem's IndexOf-based date grouping depends on this order.
		data.record.Sort(delegate(GameProtocol.HistoryRecord_InClub t1, GameProtocol.HistoryRecord_InClub t2) { return t2.time.CompareTo(t1.time); });

		int _iSum = 0;
		foreach (GameProtocol.HistoryRecord_InClub _record in data.record)
		{
			_iSum += _record.hands;
		}


		AllHistoryRecord = data.record;
		// Empties the window and loads the first page. For example, 35 records draw records 0 to 9
		// and leave down_RecIndex at 10.
		m_Num = 0;
		up_RecIndex = 0;
		down_RecIndex = 0;
		ResPotion();
		LoadRec_Down();
	}


	// 老 总账 本月总结数据
	public void OnOldMonthPush(GameProtocol.GetClubHistoryRecordGeneral_Res data)
	{
		// Replies that arrive while the recent tab is active are dropped. An empty reply shows the
		// monthly no-data hint.
		if (data == null || UI_type == 0) return;
		if (data.info.Count <= 0)
		{
			go7DayPanel.SetActive(false);
			goOldMonth.SetActive(false);
			goOldMonthNoneData.SetActive(true);
			return;
		}

		// 清空列表
		foreach (GameObject obj in mOldList)
		{
			if (obj != null)
			{
				obj.SetActive(false);
				GameObject.Destroy(obj);
			}
		}
		mOldList.Clear();

		// 添加数据
		float _high = 0;
		// The summed line heights of every row go to UIAnim together with the panel's clip region
		// and the empty hint.
		foreach (GameProtocol.ClubRecordGeneral record in data.info)
		{
			_high += AddOldItem(record);
		}

		GameObject _gf = GameObject.Find("GameFramework");
		UIAnim _uian = _gf.GetComponent<UIAnim>();
		_uian.UpdateNoneObj1(_high, goOldMonth.GetComponent<UIPanel>().baseClipRegion, goNoneInfo, 0);
		// The table is repositioned once, after all rows exist.
		Table_Old_M_Panel.Reposition();
	}

	private float AddOldItem(GameProtocol.ClubRecordGeneral t)
	{
		GameObject go = GameObject.Instantiate(goOld_M_Item);
		// Month 3 of a year becomes the six-digit number yyyy03. Subtracting that from 1000000
		// gives a name that falls as months get later, so name order is newest first.
		string _str = string.Format("{0}{1:D2}", t.year, t.month);
		go.name = (1000000 - int.Parse(_str)).ToString();
		go.transform.parent = Table_Old_M_Panel.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;

		UIClubHistoryOldMonth oldMonth = go.GetComponent<UIClubHistoryOldMonth>();
		oldMonth.initPor(t);

		go.SetActive(true);
		mOldList.Add(go);
		// This height includes the extra 60 that initPor adds when a month has both game kinds.
		return oldMonth.us_Line.height;
	}

	/// <summary>
	/// 往上读取消息
	/// </summary>
	private void LoadRec_Up()
	{
		up_down = 0;
		// At the top of the records there is nothing to load, but up_down is still set to 0.
		if (up_RecIndex <= 0) return;
		int _up = up_RecIndex;
		_up -= MAX_ADD_NUM;
		// Clamped at the start of the list. With up_RecIndex 7, only records 0 to 6 are added.
		if (_up <= 0) _up = 0;
		for (int i = _up; i < up_RecIndex; i++)
		{
			AddItem(AllHistoryRecord[i]);
		}
		// The grid is laid out later. ClearChatList then trims from the bottom, because up_down is
		// 0.
		uiGrid.repositionNow = true;
		up_RecIndex = _up;
		ClearChatList();
	}

	public int CompareTo(GameObject go, GameObject go1)
	{
		int result;
		// Names are parsed as long because the names AddItem builds start from 10000000000, which
		// is beyond the int range.
		if (long.Parse(go.name) == long.Parse(go1.name))
		{
			result = 0;
		}
		else
		{
			if (long.Parse(go.name) > long.Parse(go1.name))
			{
				result = 1;
			}
			else
			{
				result = -1;
			}
		}
		return result;
	}


	/// <summary>
	/// 往下读取消息
	/// </summary>
	private void LoadRec_Down()
	{
		up_down = 1;
		if (down_RecIndex >= AllHistoryRecord.Count || AllHistoryRecord.Count == 0) return;
		int _down = down_RecIndex;
		_down += MAX_ADD_NUM;
		// For example, with 35 records and down_RecIndex 30, _down becomes 40, is clamped to 35,
		// and records 30 to 34 are added.
		if (_down >= AllHistoryRecord.Count) _down = AllHistoryRecord.Count;
		for (int i = Mathf.Max(0, down_RecIndex); i < _down; i++)
		{
			AddItem(AllHistoryRecord[i]);
		}
		// Reached only when every record fits in a single page.
		if (AllHistoryRecord.Count < MAX_ADD_NUM) FunctionUtility.PathPanel(mList.Count, uiGrid, NoneInfo, mList);
		uiGrid.repositionNow = true;
		// On the first page only, the scroll position is reset again 0.1 s later, after the grid
		// has laid out. Invoke finds ResPotion by its name.
		if (down_RecIndex == 0) Invoke("ResPotion", 0.1f);
		down_RecIndex = _down;
		ClearChatList();
	}

	private void AddItem(GameProtocol.HistoryRecord_InClub t)
	{
		GameObject go = GameObject.Instantiate(uiItem);
		go.transform.parent = uiGrid.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		UIClubHistoryMember ihm = go.GetComponent<UIClubHistoryMember>();
		m_Num++;
		// A later time gives a smaller name. Time 500 gives 9999999500 and time 600 gives
		// 9999999400, so CompareTo puts the later game first.
		go.name = (10000000000 - t.time).ToString();
		System.DateTime dt = Singleton<ServerTime>.Instance.GetDateTimeByTime32(t.time);
		string date = string.Format("{0:D2}-{1:D2}", dt.Month, dt.Day);
		string hour = string.Format("{0:D2}:{1:D2}", dt.Hour, dt.Minute);
		// Only the first game of a date in the newest-first list shows weekday and date, whichever
		// way its page was loaded.
		int index = AllHistoryRecord.IndexOf(t);
		if (index <= 0 || Singleton<ServerTime>.Instance.GetDateTimeByTime32(AllHistoryRecord[index - 1].time).Date != dt.Date)
		{
			// DayOfWeek converts to 0 for Sunday through 6 for Saturday, which matches the
			// strWeekday indexes.
			int days = Convert.ToInt32(dt.DayOfWeek);
			if (days >= 0 && days < 7) ihm.lbWeekday.text = strWeekday[days];
			ihm.lbDate.text = date;
		}
		else
		{
			ihm.lbWeekday.text = string.Empty;
			ihm.lbDate.text = string.Empty;
		}
		ihm.lbTime.text = hour;
		ihm.iGameID = t.id;
		ihm.lbRoomName.text = t.room_name;
		ihm.lbDesc.text = t.sb.ToString() + "/" + t.bb.ToString(); 
		// Duration is divided by 60 as a float, so 90 shows as "1.5h".
		ihm.lbTimes.text = (t.duration / 60.0f).ToString() + "h";
		ihm.lbHandsNum.text = t.hands.ToString() + StringUtility.Localize((int)GameProtocol.StringDef.STR_HANDS_SHOU, "手");

		// The game-type badge is shown only for games that are not Hold'em.
		if (t.game_type == GameProtocol.GameType.GT_HOLDEM)
		{
			ihm.spGameType.gameObject.SetActive(false);
		}
		else
		{
			ihm.spGameType.gameObject.SetActive(true);
		}
		go.SetActive(true);
		ihm.initPor(t);
		mList.Add(go);
		// Re-sorting after every add keeps mList newest first whichever end the row was added at,
		// which ClearChatList relies on.
		mList.Sort(new System.Comparison<GameObject>(CompareTo));
	}

	public void ClearChatList()
	{
		// For example, seven downward loads make 70 rows. The first 20 rows are then removed,
		// up_RecIndex becomes 20, and the 50 remaining rows cover records 20 to 69.
		if (mList.Count > 60)
		{
			if (up_down == 1)
			{
				float _high = 0;
				while (mList.Count > MAX_NUM)
				{
					up_RecIndex++;
					GameObject del = mList[0];
					if (del != null)
					{
						del.SetActive(false);
						_high += del.GetComponent<BoxCollider>().size.y;
						DestroyImmediate(del);
					}
					mList.RemoveAt(0);
				}
				Vector3 vv = uiGrid.gameObject.transform.localPosition;
				// The grid is lowered by the summed collider heights of the removed top rows, so
				// the remaining rows keep their place.
				vv.y -= _high;
				uiGrid.gameObject.transform.localPosition = vv;
			}
			if (up_down == 0)
			{
				float _high = 0;
				while (mList.Count > MAX_NUM)
				{
					// Removes the oldest rows from the bottom and moves the end of the window back
					// by one per removed row.
					down_RecIndex--;
					GameObject del = mList[mList.Count - 1];
					if (del != null)
					{
						del.SetActive(false);
						_high += del.GetComponent<BoxCollider>().size.y;
						DestroyImmediate(del);
					}
					mList.RemoveAt(mList.Count - 1);
				}
				Vector3 vv = uiGrid.gameObject.transform.localPosition;
				// The grid is raised by the heights of the removed bottom rows.
				vv.y += _high;
				uiGrid.gameObject.transform.localPosition = vv;
			}
		}
	}

	// 检测是否，拖动到 底部  往下读一些消息
	public void onDragFinished()
	{
		// Below 0.2 the list loads upward and above 0.8 it loads downward. A value in between
		// loads nothing.
		if (sbList.value <= 0.2)
		{
			LoadRec_Up();
		}
		else if (sbList.value >= 0.8)
		{
			LoadRec_Down();
		}
	}

	public void OnBtnLastMonth()
	{
		int newyear = iYear;
		// (iMonth + 11) % 12 gives 0 for January, which is mapped to December of the year before.
		// For example, month 1 gives 12 and the year minus one.
		int newmonth = (iMonth + 12 - 1) % 12;
		if (newmonth == 0)
		{
			newmonth = 12;
			newyear--;
		}
		GameProtocol.GetClubHistoryRecord_Req _req = new GameProtocol.GetClubHistoryRecord_Req();
		_req.club_id = ClubUtility.SelectClubID;
		NetUtility.Send(_req);
	}
	public void OnBtnNextMonth()
	{
		int newyear = iYear;
		// Month 12 plus one wraps to January of the next year.
		int newmonth = iMonth + 1;
		if (newmonth == 13)
		{
			newmonth = 1;
			newyear++;
		}
		GameProtocol.GetClubHistoryRecord_Req _req = new GameProtocol.GetClubHistoryRecord_Req();
		_req.club_id = ClubUtility.SelectClubID;
		NetUtility.Send(_req);
	}

	public void LookMeCreateGames()
	{
		// Before the first reply m_Data is null, and OnPush returns at once.
		OnPush(m_Data);
	}

	public void OnChooseGameType()
	{
		if (!isChangeSlider)
		{
			isChangeSlider = true;
			return;
		}
		// The half of the slider it sits in decides which label is highlighted: 0.5 or more
		// highlights the monthly label.
		if (sdOldMonthOr7Day.value >= 0.5f)
		{
			lbOldMonth.color = cChoose;
			lb7Day.color = cNotChoose;

			lbOldMonth.effectStyle = UILabel.Effect.Outline8;
			lb7Day.effectStyle = UILabel.Effect.None;
		}
		else
		{
			lbOldMonth.color = cNotChoose;
			lb7Day.color = cChoose;

			lbOldMonth.effectStyle = UILabel.Effect.None;
			lb7Day.effectStyle = UILabel.Effect.Outline8;
		}
	}

	public void OnReleaseFg()
	{
		// At an exact end the tab switches with no snap afterwards.
		if (sdOldMonthOr7Day.value == 0 || sdOldMonthOr7Day.value == 1)
		{
			if(sdOldMonthOr7Day.value == 0)
				btn7DayHistory();
			else
				btnOldMonthHistory();
			return;
		}
		if (sdOldMonthOr7Day.value >= 0.5f)
		{
			btnOldMonthHistory();
			
			// Snaps the slider to its end 0.05 s later. Invoke calls the method by its name, so
			// the string must match ResetSlideerToOne exactly.
			Invoke("ResetSlideerToOne", 0.05f);
		}
		else
		{
			btn7DayHistory();

			Invoke("ResetSlideerToZero", 0.05f);
		}
	}
	public void btn7DayHistory()
	{
		// Does nothing while the recent tab is already showing.
		if (UI_type != 0)
		{
			InitHistoryUi(false);
			// Both headers are active so the animation can slide both of them.
			goFrist7Day.SetActive(true);
			goFristOldMonth.SetActive(true);
			// 左 边 进入效果
			m_Anim.Play("Anim_History2");
		}
	}

	public void btnOldMonthHistory()
	{

		// Does nothing while the monthly tab is already showing.
		if (UI_type != 1)
		{
			InitOldMonthHistoryUi();
			goFrist7Day.SetActive(true);
			goFristOldMonth.SetActive(true);
			m_Anim.Play("Anim_History1");
		}
	}

	public void ResetSlideerToZero()
	{
		isChangeSlider = false;
		sdOldMonthOr7Day.value = 0f;
	}

	public void ResetSlideerToOne()
	{
		isChangeSlider = false;
		sdOldMonthOr7Day.value = 1f;
	}
}
