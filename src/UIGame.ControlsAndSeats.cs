/*
 * Drives the poker table. Awake moves controls under their panels and wires every click. _OnShow
 * and _OnHide register and unregister with RoomMgr, FriendMgr and PlayerMain. RoomMgr callbacks
 * such as OnEnterRoom, OnRoomInfoChange, OnSitDown and OnDealPokers end in RefreshAll, which
 * redraws from RoomMgr's current room. Seats are copies of goPlayerItem: ArrangeSeats rotates
 * which server seat each copy shows, and DeskOf maps a server seat to its display. When it is the
 * player's turn, the landscape or portrait controls appear, or a preset action is sent at once.
 */
using System.Collections;
using System.Collections.Generic;
using GameProtocol;
using UnityEngine;

/// <summary>
/// 牌桌的主体：控件、座位，按 RoomMgr 的数据刷新，和 RoomMgr、FriendMgr、PlayerMain 的回调。
/// 座位：arrPlayerItem[i] 显示服务器座位 (arrPlayerItem[0] 的座位 + i) % 座位数，位置按 ConfRoomCoordinates；
/// 坐下后第 0 格是自己的座位，在正下方，自己另由 mMainRoleItem 显示（手牌大图）。
/// </summary>
public partial class UIGame : UIForm, FriendMgr.Listener, PlayerMain.Listener, RoomMgr.Listener
{
	public enum eumRoomStats
	{
		UserState_NoPlay,	// 空位或本局没发牌
		UserState_Play,
	}

	#region 控件
	public GameObject goPlayerItem;				// 座位模板（PlayerItem），按房间座位数复制
	/// <summary>
	/// Starts empty, so seat loops do nothing before the first BuildSeats and the Length checks
	/// below return early.
	/// </summary>
	public PlayerItem[] arrPlayerItem = new PlayerItem[0];
	public PlayerItem mMainRoleItem;
	public BasePlayerControl mPlayeRiseInfo;	// 横屏的操作
	public PlayerAddRaiseV mPlayeRiseInfoV;		// 竖屏的操作
	public CommunityPockers mCommunityPockers;
	public PotItem mPotItem;
	public ReView mReview;
	public RecordView mRecordView;
	public MeuaItem mMeuaItem;
	public RoomInfoItem mRoomInfoItem;
	public OtherRoleInfo mOtherRoleInfo;
	public RubPokerItem mRuPokerItem;
	public UIPanel plRubPoker;
	public LookActionName mLookActionName;
	public UIAtlas atlaspokers;
	public UIAtlas atlaspokers1;
	public UIAtlas atlaspokers2;

	public UILabel lbRoomName;
	public UILabel lbRoomSet;					// 盲注
	public UILabel lbInsurance;
	public UILabel lbBasePot;					// 底池或等待开始
	public UILabel lbStraddle;
	public UIButton btnBegin;					// 房主开始
	public UISprite spBtnBegin;					// 等待开始、暂停
	public UILabel lbBtnBegin;
	public GameObject goRoomLock;
	public GameObject goCheckNext;
	public GameObject goExpression;
	public GameObject goAction;					// 互动表情的模板
	public GameObject goDeuceSevenAni;
	public GameObject goLookerTalk;
	public GameObject goTaskBtn;
	public GameObject goTaskBG;
	public UILabel lbTask;
	public GameObject btnRecord;

	// 桌面风格
	public UISprite goLogo;
	public UISprite spBottomPanV;
	public UITexture txBGV;
	public UITexture txTable;
	public UISprite spMeua;
	public UISprite spRoomInfo;
	public UISprite spTips;
	public UISprite spReview;
	public Color mColorBlueStyle = new Color(83 / 255f, 191 / 255f, 226 / 255f);
	public Color mColorGreenStyle = new Color(88 / 255f, 214 / 255f, 141 / 255f);

	// 加时
	public GameObject goAddTime;
	public UIButton btnAddTime;
	public UISprite spGodOrDia;
	public UILabel lbAddTimeCost;

	// 语音（这里没有录音，按钮只显示能否说话）
	public UIButton btnSpeak;
	public UISprite spSpeakMark;
	public GameObject goSpeakText;
	public UISprite spSpeakCancel;
	public UILabel lbSpeakCancel;
	public UISprite spSpeakTimer;
	public UILabel lbSpeakTimer;
	public float fTotalSpeakTime = 60f;

	// 买入
	public GameObject goAddBet;
	public GameObject btnCloseAddBet;
	public UISlider sdBuyBlind;
	public UILabel lbBuyBlindNum;
	public UILabel lbBuySChange;
	public UILabel lbCurrOrMax;
	public UILabel lbSelfGold;
	public UILabel lbNoteCreaterTips;
	public UISprite spBuySliderPic;
	public UIButton btnSureBuy;
	public UILabel lbBtnSureText;
	#endregion

	/// <summary>
	/// Static, so every UIGame shares it; _OnShow reloads it from the PlayerPrefs key
	/// "SYScreenLocked".
	/// </summary>
	public static bool s_bScreenLocked = false;
	public string sConfigPathInResource = "Prefab/Action/";
	public int iRubPokerPanelDepth = 50;

	private RoomOptions mRoomOption;
	private CfgDef.CFG_BetSet mconf = new CfgDef.CFG_BetSet();
	private CfgDef.eumPokerStyle eumCurPokerStyle;
	private CfgDef.eumTableStyle eumCurTableStyle;
	private stPosHV m_stPos;
	private Color mInitColor = Color.white;
	private int mRoomNum;
	/// <summary>
	/// The client slot of the acting seat, or -1 when no one is acting; RefreshTurn resets it on
	/// every call.
	/// </summary>
	private int mCurrentOperPosIDX = -1;		// 正在操作的格子
	private int currentposid = -1;				// 座位旋转时到来的倒计时：座位和结束时间
	private int mEndTimes;
	private int iTempRoleID = -1;				// 等待回复的玩家信息
	/// <summary>
	/// The server seat chosen before buying chips; it is sent as BuyJettons_Req.position and reset
	/// to -1 once the player sits.
	/// </summary>
	private int PlayerPosidx = -1;				// 要坐的座位
	private int mBuyBetNum;
	private int mChangeMax;
	/// <summary>
	/// OnCleanTempDate sets it back to 0.
	/// </summary>
	private int iLastAddBetTime;				// 上次申请提升带入的时间
	private bool isShowAddBet;
	private bool isNoMoney;
	private bool isNoteCreate;
	private bool isSendBackMsg;
	private bool isEndAniDoind;
	private InsuranceBegin mISInfo;				// 保险提示（没有保险界面，只有清除）
	private Vector3 vtOnTouch;
	private float mPressEllaps;

	/// <summary>
	/// Gives 0 when this object has no UIPanel.
	/// </summary>
	private int InsGetMainPanelDepth
	{
		get
		{
			UIPanel panel = GetComponent<UIPanel>();
			return panel != null ? panel.depth : 0;
		}
	}

	/// <summary>
	/// Every RoomMgr read in this form goes through this singleton.
	/// </summary>
	private RoomMgr Mgr
	{
		get { return Singleton<RoomMgr>.Instance; }
	}

	#region 打开、关闭
	void Awake()
	{
		// The orientation is sampled once here so Update reacts only to a change.
		s_bScreenH = IsScreenH();
		// The slider sprite's starting colour is kept before anything tints it.
		mInitColor = spBuySliderPic.color;
		mPotItem.InitPot();
		// Null collections are replaced with empty ones, so code iterating them meets no null.
		if (mReview.arItems == null)
		{
			mReview.arItems = new ReViewItem[0];
		}
		if (mOtherRoleInfo.lstGo == null)
		{
			mOtherRoleInfo.lstGo = new List<GameObject>();
		}
		// 预制体里这些控件在各自的面板下
		Nest(goAddBet, sdBuyBlind, lbBuyBlindNum, lbBuySChange, lbCurrOrMax, lbSelfGold, lbNoteCreaterTips, spBuySliderPic, btnSureBuy, lbBtnSureText, btnCloseAddBet.transform);
		Nest(goAddTime, btnAddTime, spGodOrDia, lbAddTimeCost);
		Nest(spBtnBegin.gameObject, lbBtnBegin);
		Nest(mOtherRoleInfo.goBtns, mOtherRoleInfo.btnKickOut, mOtherRoleInfo.btnChangeMaxBuy, mOtherRoleInfo.btnLimitSitDown, mOtherRoleInfo.btnLimitChat,
			mOtherRoleInfo.lbKickOut, mOtherRoleInfo.lbChangeMaxBuy, mOtherRoleInfo.lbLimitSitDown, mOtherRoleInfo.lbLimitChat);
		Nest(btnSpeak.gameObject, spSpeakMark, goSpeakText.transform, spSpeakCancel, lbSpeakCancel, spSpeakTimer, lbSpeakTimer);
		// Runs after the Nest calls, so hiding a panel also hides every control moved under it;
		// this includes the seat template, whose copies BuildSeats activates.
		foreach (GameObject go in new GameObject[] { goPlayerItem, goAddBet, mOtherRoleInfo.gameObject, mReview.gameObject, mRecordView.gameObject,
			mMeuaItem.gameObject, mRoomInfoItem.gameObject, mRuPokerItem.gameObject, mLookActionName.gameObject, goExpression, goAction,
			goDeuceSevenAni, goLookerTalk, goAddTime, goCheckNext, mPlayeRiseInfo.gameObject, mPlayeRiseInfoV.gameObject, mMainRoleItem.gameObject,
			lbNoteCreaterTips.gameObject, lbStraddle.gameObject, goTaskBtn, goRoomLock, goSpeakText, spSpeakMark.gameObject, spSpeakCancel.gameObject,
			lbSpeakCancel.gameObject, spSpeakTimer.gameObject, lbSpeakTimer.gameObject })
		{
			go.SetActive(false);
		}

		// 占位预制体里没有按钮的连接：在这里连上
		Bind(btnBegin.gameObject, this, "OnClickBegin");
		Bind(btnAddTime.gameObject, this, "OnClickAddTime");
		Bind(btnSureBuy.gameObject, this, "OnClickSureBuy");
		Bind(btnCloseAddBet, this, "OnClickCloseAddBet");
		Bind(spMeua.gameObject, this, "OnClickMeua");
		Bind(spRoomInfo.gameObject, this, "OnClickRoomInfo");
		Bind(spReview.gameObject, this, "OnClickReview");
		Bind(btnRecord, this, "OnClickZhanji");
		Bind(goTaskBtn, this, "OnClickTask");
		EventDelegate.Add(sdBuyBlind.onChange, OnBuyBetChange);
		// Both control sets get identical bindings, so an orientation change only switches which
		// set is visible.
		foreach (BasePlayerControl ctrl in new BasePlayerControl[] { mPlayeRiseInfo, mPlayeRiseInfoV })
		{
			Bind(ctrl.goFold, ctrl, "OnClickFold");
			Bind(ctrl.goCheckOrCall, ctrl, "OnClickBtnCheckOrCheck");
			Bind(ctrl.goRaise, ctrl, "OnClickBtnRaise");
			Bind(ctrl.spAddTo.gameObject, ctrl, "OnClickSureAddRaise");
			Bind(ctrl.btn1.gameObject, ctrl, "OnClickBtn1");
			Bind(ctrl.btn2.gameObject, ctrl, "OnClickBtn2");
			Bind(ctrl.btn3.gameObject, ctrl, "OnClickBtn3");
			Bind(ctrl.btn4.gameObject, ctrl, "OnClickBtn4");
			Bind(ctrl.btn5.gameObject, ctrl, "OnClickBtn5");
			EventDelegate.Add(ctrl.sdSelectRaiseNum.onChange, ctrl.OnAddRaiseValueChange);
			EventDelegate.Add(ctrl.tgAduoLook.onChange, ctrl.OnCheckBtn);
			EventDelegate.Add(ctrl.tgAduoCheckSome.onChange, ctrl.OnCheckBtn);
			EventDelegate.Add(ctrl.tgAduoCheckAny.onChange, ctrl.OnCheckBtn);
		}
		// Besides its click binding, the portrait raise button also reports press and release.
		UIEventListener.Get(mPlayeRiseInfoV.goRaise).onPress = (go, bPress) =>
		{
			if (bPress)
			{
				mPlayeRiseInfoV.OnPressBtnRaise();
			}
			else
			{
				mPlayeRiseInfoV.OnReleaseBtnRaise();
			}
		};
		PlayerPocker pocker = mMainRoleItem.mPlayerPocker;
		UISprite[] cards = { pocker.spPoker1, pocker.spPoker2, pocker.spOmahaPoker1, pocker.spOmahaPoker2, pocker.spOmahaPoker3, pocker.spOmahaPoker4 };
		for (int i = 0; i < cards.Length; i++)
		{
			// Slots 0–1 (Hold'em cards) map to which 1–2, and slots 2–5 (Omaha cards) map to 1–4;
			// e.g. i = 4 gives which = 3. which is a new local each pass, so each lambda keeps its
			// own value.
			int which = i < 2 ? i + 1 : i - 1;
			UIEventListener.Get(cards[i].gameObject).onClick = go => OnClickShowPoker(which);
		}
		OtherRoleInfo other = mOtherRoleInfo;
		Bind(other.btnKickOut.gameObject, other, "OnClickKickOut");
		Bind(other.btnChangeMaxBuy.gameObject, other, "OnClickSetMaxBuy");
		Bind(other.btnLimitSitDown.gameObject, other, "OnClickLimitSitDown");
		Bind(other.btnLimitChat.gameObject, other, "OnClickLimitChat");
		Bind(other.btnPlayLastVoices.gameObject, other, "OnClickOtherRoleSound");
		Bind(other.spBListen.gameObject, other, "OnClickSoundListen");
		Bind(other.lbPlayerName2.gameObject, other, "OnClickChangeName");
		Bind(other.goShopInfo, other, "OnClickGameShop");
		// Tapping the mask behind the player info closes it through this form.
		Bind(other.goMask, this, "OnCloseOtherRoleInfo");
		ReView review = mReview;
		Bind(review.btnLeft.gameObject, review, "OnClickBtnLeft");
		Bind(review.btnRight.gameObject, review, "OnClickBtnRight");
		Bind(review.btnBegin.gameObject, review, "OnClickBtnBegin");
		Bind(review.btnEnd.gameObject, review, "OnClickBtnEnd");
		Bind(review.play, this, "OnCloseReview");
		EventDelegate.Add(review.sdSteps.onChange, review.OnStepValueChange);
		EventDelegate.Add(review.tgCollect.onChange, review.OnClickTgCollect);
	}

	private static bool IsScreenH()
	{
		return Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight;
	}

	// 设备转向：座位按朝向重排，操作换成横屏（mPlayeRiseInfo）或竖屏（mPlayeRiseInfoV）的
	void Update()
	{
		// Compared with the last recorded orientation, so the rearrange runs once per change.
		if (IsScreenH() == s_bScreenH)
		{
			return;
		}
		s_bScreenH = IsScreenH();
		if (arrPlayerItem.Length > 0)
		{
			// Slot 0 keeps its seat; only the layout changes to the new orientation, then the
			// controls are shown again in the matching set.
			ArrangeSeats(arrPlayerItem[0].mPlayerInfo.mIdx);
		}
		ShowRaiseInfo();
	}

	private static void Nest(GameObject parent, params Component[] children)
	{
		// Children of different types are passed as Component, so GameObjects are given by their
		// transform.
		foreach (Component child in children)
		{
			child.transform.parent = parent.transform;
		}
	}

	// 点击 go 时调用 target 上的 strMethod
	private static void Bind(GameObject go, Component target, string strMethod)
	{
		// Component.SendMessage calls the named method on every MonoBehaviour of target's
		// GameObject, not only on target. The name is not checked at compile time, so renaming a
		// method breaks its button.
		UIEventListener.Get(go).onClick = g => target.SendMessage(strMethod);
	}

	protected override void _OnShow()
	{
		// Registered here and removed in _OnHide, so callbacks reach the table only while it is
		// shown.
		Mgr.AddListener(this);
		Singleton<FriendMgr>.Instance.AddListener(this);
		Singleton<PlayerMain>.Instance.AddListener(this);
		s_bScreenLocked = PlayerPrefs.GetInt("SYScreenLocked", 0) == 1;
		RushTaskInfo();
	}

	protected override void _OnHide()
	{
		Mgr.RemoveListener(this);
		Singleton<FriendMgr>.Instance.RemoveListener(this);
		Singleton<PlayerMain>.Instance.RemoveListener(this);
		HiedeRaiseInfo();
		// Also stops pending Invokes and every coroutine, including a running OnGameEnd.
		CancelInvoke();
		StopAllCoroutines();
	}

	// 离开牌桌，回到大厅
	public void OnCloseUi()
	{
		// The lobby is opened only when it is not already active, so leaving never stacks a second
		// lobby.
		OnClose();
		ClubManager.Instance.GetClubListOnce();
		if (!UIFormManager.IsActive<UILobby>())
		{
			UIFormManager.OpenForm<UILobby>(UILayerType.LATER_DOWN);
		}
	}
	#endregion

	#region 房间
	public void OnEnterRoom()
	{
		// Without a current room nothing is built. The options and blind config are set before
		// seats and styles, and RefreshAll runs last, once the seats exist.
		RoomInfo room = Mgr.GetRoomInfoByRoomID();
		if (room == null)
		{
			return;
		}
		mRoomOption = room.option;
		// A null blind config becomes an empty CFG_BetSet, so later reads of mconf find an object.
		mconf = Mgr.GetBlindConf() ?? new CfgDef.CFG_BetSet();
		BuildSeats(room.pos.Count);
		SetOption(mRoomOption);
		SetTableStyle();
		SetPokerStyle();
		RushRoomInfo();
		RushRoomLockStatus();
		RushBtnSoundStatus();
		RefreshAll();
	}

	public void OnRoomInfoChange(int iMsgTime)
	{
		RoomInfo room = Mgr.GetRoomInfoByRoomID();
		// mRoomOption stays null until OnEnterRoom has run, so changes that arrive before entering
		// are ignored.
		if (room == null || mRoomOption == null)
		{
			return;
		}
		mRoomOption = room.option;
		// Seats are rebuilt only when the seat count changes; new copies show seat -1 until
		// RefreshAll arranges them.
		if (room.pos.Count != arrPlayerItem.Length)
		{
			BuildSeats(room.pos.Count);
		}
		RefreshAll();
	}

	public void RushRoomInfo()
	{
		RoomOptions option = Mgr.GetCurrentRoomOptions();
		if (option != null)
		{
			lbRoomName.text = option.name;
		}
	}

	// 按座位数复制座位
	private void BuildSeats(int n)
	{
		// Copies are siblings of the template. Each starts at mIdx -1, so RefreshAll computes
		// first = Max(0, -1) = 0, sees the mismatch and calls ArrangeSeats(0).
		foreach (PlayerItem item in arrPlayerItem)
		{
			Destroy(item.gameObject);
		}
		arrPlayerItem = new PlayerItem[n];
		for (int i = 0; i < n; i++)
		{
			GameObject go = Instantiate(goPlayerItem);
			go.transform.parent = goPlayerItem.transform.parent;
			go.transform.localScale = Vector3.one;
			go.name = "PlayerItem" + i;
			go.SetActive(true);
			arrPlayerItem[i] = go.GetComponent<PlayerItem>() ?? go.AddComponent<PlayerItem>();
			arrPlayerItem[i].mPlayerInfo.mIdx = -1;
		}
		// The modulus used by ArrangeSeats; it must equal arrPlayerItem.Length.
		mRoomNum = n;
	}

	// 第 0 格放 first 号座位，其余顺排；坐下时 first 是自己的座位，转到正下方
	private void ArrangeSeats(int first)
	{
		// Example with 6 seats and first = 4: slots 0–5 show seats 4, 5, 0, 1, 2, 3.
		for (int i = 0; i < arrPlayerItem.Length; i++)
		{
			arrPlayerItem[i].mPlayerInfo.mIdx = (first + i) % mRoomNum;
			arrPlayerItem[i].mPlayerInfo.mPlayerDeskIdx = arrPlayerItem[i].mPlayerInfo.mIdx;
		}
		// Copies are moved only when ConfRoomCoordinates has a layout for this seat count and the
		// current orientation; otherwise they keep their positions.
		if (mRoomNum >= 2 && ConfRoomCoordinates.Instance.GetLocationConfByIdx(mRoomNum, 1, !s_bScreenH) != null)
		{
			MovePlace(first);
		}
	}

	private void RefreshAll()
	{
		RoomInfo room = Mgr.GetRoomInfoByRoomID();
		if (room == null || arrPlayerItem.Length == 0)
		{
			return;
		}
		// A seated player always rotates to slot 0; a standing one keeps the current rotation.
		// Example: 9 seats, sitting at seat 6 gives ArrangeSeats(6), so slot 3 shows seat 0.
		int mySeat = Mgr.PlayerMainIsSitDown();
		int first = mySeat != -1 ? mySeat : Mathf.Max(0, arrPlayerItem[0].mPlayerInfo.mIdx);
		if (arrPlayerItem[0].mPlayerInfo.mIdx != first)
		{
			ArrangeSeats(first);
		}
		RefreshSeats();
		OnInitPotInfo(room.potinfo, false);
		// The pot label is empty when the total pot is zero.
		lbBasePot.text = AvatarUtility.GetCurrentAllPotNum() > 0 ? StringUtility.Localize(20000040, "底池") + ":" + StringUtility.ToCurrency(AvatarUtility.GetCurrentAllPotNum()) : string.Empty;

		RoomStatus status = Mgr.GetCurrentRoomStatus();
		bool isCreater = AvatarUtility.MainRoleIsCreater();
		// While waiting, the creator sees the start button and everyone else the waiting notice;
		// when paused, everyone sees the notice with the pause text.
		btnBegin.gameObject.SetActive(status == RoomStatus.RST_Waitting && isCreater);
		spBtnBegin.gameObject.SetActive((status == RoomStatus.RST_Waitting && !isCreater) || status == RoomStatus.RST_Pause);
		if (status == RoomStatus.RST_Waitting)
		{
			TipsNotStart();
		}
		else if (status == RoomStatus.RST_Pause)
		{
			lbBtnBegin.text = StringUtility.Localize(10000153, "房主已暂停发牌");
		}
		RefreshTurn();
		ShowRaiseInfo();
		UpdateStraddleInfo();
		if (mRecordView.isOpen)
		{
			mRecordView.UpdateRecordViewInfo();
		}
	}

	public void TipsNotStart()
	{
		lbBtnBegin.text = StringUtility.Localize(20000047, "等待房主开始游戏");
	}

	// 每个座位的玩家、筹码、下注、手牌
	private void RefreshSeats()
	{
		RoomInfo room = Mgr.GetRoomInfoByRoomID();
		int mySeat = Mgr.PlayerMainIsSitDown();
		bool isTexas = mRoomOption.game_type == GameType.TEXAS;
		foreach (PlayerItem item in arrPlayerItem)
		{
			// Each slot is reset from the server seat it shows. bInHand (playing or all-in)
			// chooses between the card codes -1 and -2 for every card.
			int posid = item.mPlayerInfo.mIdx;
			RoleInfoInRoom role = room.roleinfo.Find(r => r.position == posid);
			item.InitCommpentState(posid, role, true);
			PosInfo pos = item.mPlayerInfo.mPos;
			bool bInHand = role != null && pos != null && (pos.roleStatus == RoleStatus.RS_GAME_PLAY || pos.roleStatus == RoleStatus.RoleStatus_Allin);
			if (isTexas)
			{
				item.mPlayerPocker.SetPockerInfo(bInHand ? -1 : -2, bInHand ? -1 : -2, false, 0f, null);
			}
			else
			{
				item.mPlayerPocker.SetOmahaPockerInfo(bInHand ? -1 : -2, bInHand ? -1 : -2, bInHand ? -1 : -2, bInHand ? -1 : -2, false, 0f, null);
			}
			if (pos != null && pos.hand1 + pos.hand2 + pos.hand3 + pos.hand4 > 0 && Mgr.PosIsShowPoker(posid) && posid != mySeat)
			{
				item.mPlayerInfo.ShowOmahaHanderPocker(pos.hand1, pos.hand2, pos.hand3, pos.hand4, false);
			}
		}

		// After RefreshAll's rotation slot 0 is the player's own seat, so its desk and cards are
		// hidden and mMainRoleItem draws that seat with the real cards.
		mMainRoleItem.gameObject.SetActive(mySeat != -1);
		if (mySeat == -1)
		{
			return;
		}
		// 自己的座位由 mMainRoleItem 显示
		arrPlayerItem[0].mPlayerInfo.gameObject.SetActive(false);
		arrPlayerItem[0].mPlayerPocker.HideAll();
		PosInfo mine = Mgr.GetPosInfoByPosID(mySeat);
		mMainRoleItem.mPlayerInfo.mIdx = mySeat;
		mMainRoleItem.mPlayerInfo.mPlayerDeskIdx = mySeat;
		mMainRoleItem.mPlayerInfo.SetInfo(mine, Mgr.mMainRoleInfoInRoom);
		// Own cards are drawn only when the first card is above zero and roleStatus is nonzero;
		// otherwise every card gets -2.
		bool bHave = mine != null && mine.hand1 > 0 && mine.roleStatus != 0;
		if (isTexas)
		{
			mMainRoleItem.mPlayerPocker.SetPockerInfo(bHave ? mine.hand1 : -2, bHave ? mine.hand2 : -2, false, 0f, null);
		}
		else
		{
			mMainRoleItem.mPlayerPocker.SetOmahaPockerInfo(bHave ? mine.hand1 : -2, bHave ? mine.hand2 : -2, bHave ? mine.hand3 : -2, bHave ? mine.hand4 : -2, false, 0f, null);
		}
	}

	// 该座位的玩家显示：自己（坐下时）是 mMainRoleItem
	private PlayerDeskInfo DeskOf(int posid)
	{
		// The player's own seat maps to mMainRoleItem. Other seats map through RoomMgr to a slot
		// relative to slot 0's seat. Before any seats exist the result is null.
		if (posid == Mgr.PlayerMainIsSitDown() && posid != -1)
		{
			return mMainRoleItem.mPlayerInfo;
		}
		if (arrPlayerItem.Length == 0)
		{
			return null;
		}
		return arrPlayerItem[Mgr.GetClientPosIdxByServerPosIdx(arrPlayerItem[0].mPlayerInfo.mIdx, posid)].mPlayerInfo;
	}

	private bool IsBetting()
	{
		GameStatus gs = Mgr.GetCurrentGameStatus();
		// Relies on the order of GameStatus values: everything from GST_Shuffle through GST_River
		// counts as betting.
		return gs >= GameStatus.GST_Shuffle && gs <= GameStatus.GST_River;
	}

	// 轮到谁：倒计时；座位正在旋转时先记下，转完（OnMovePosEndRushUI）再显示
	private void RefreshTurn()
	{
		// All countdowns stop first, so at most one runs afterwards; outside betting, or when
		// oper_pos is negative, none runs.
		RoomInfo room = Mgr.GetRoomInfoByRoomID();
		foreach (PlayerItem item in arrPlayerItem)
		{
			item.mPlayerInfo.EndCd();
		}
		mMainRoleItem.mPlayerInfo.EndCd();
		mCurrentOperPosIDX = -1;
		if (!IsBetting() || room.oper_pos < 0)
		{
			return;
		}
		// While seats rotate, the turn is stored and mCurrentOperPosIDX stays -1 until it is shown
		// later.
		if (Mgr.isUIGameMovePos)
		{
			currentposid = room.oper_pos;
			mEndTimes = room.oper_endtime;
			return;
		}
		mCurrentOperPosIDX = Mgr.GetClientPosIdxByServerPosIdx(arrPlayerItem[0].mPlayerInfo.mIdx, room.oper_pos);
		PlayerDeskInfo desk = DeskOf(room.oper_pos);
		if (desk != null)
		{
			desk.UpdateCDTimes(room.oper_endtime);
		}
	}

	private void ShowAllRoleInfo(bool bClearOper)
	{
		RefreshSeats();
		// Also hides each slot's action marker; OnDealPokers passes true at the start of a hand.
		if (bClearOper)
		{
			foreach (PlayerItem item in arrPlayerItem)
			{
				item.mPlayerInfo.spStatue.gameObject.SetActive(false);
			}
		}
	}

	public void UpdateStraddleInfo()
	{
		PosInfo pos = Mgr.GetPosInfoByPosID(Mgr.m_StraddlePos);
		RoleInfoInRoom role = pos != null ? Mgr.GetRoleInfoByRoleID(pos.roleid_cur) : null;
		// Hidden when the straddle seat holds no known role; a friend remark name comes before the
		// player's own name.
		lbStraddle.gameObject.SetActive(role != null);
		if (role != null)
		{
			lbStraddle.text = "Straddle:" + (Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(role.id) ?? role.name);
		}
	}

	public void OnSitDown(int posid, bool isMainRole)
	{
		// For the player, the buy-in panel closes and the pending seat choice is cleared.
		if (isMainRole)
		{
			OnClickCloseAddBet();
			PlayerPosidx = -1;
		}
		RefreshAll();
	}

	public void OnBuyJettonsChange(int posid, bool isMainRole)
	{
		if (isMainRole)
		{
			OnClickCloseAddBet();
			// 买完筹码坐到选好的座位
			if (Mgr.PlayerMainIsSitDown() == -1 && PlayerPosidx != -1)
			{
				ShowAddBet(PlayerPosidx);
			}
		}
		RefreshAll();
	}

	public void OnCleanTempDate()
	{
		// The open buy panel is recomputed through OnBuyBetChange with the cleared time.
		iLastAddBetTime = 0;
		if (isShowAddBet)
		{
			OnBuyBetChange();
		}
	}
	#endregion

	#region 牌局
	public void OnPlayerOper(int posid, OperType type, int num, int iMsgTime)
	{
		// Seats with no desk are ignored. The desk is updated from RoomMgr's seat data, shows the
		// action and stops its countdown, and the player's own action also hides the controls.
		PlayerDeskInfo desk = DeskOf(posid);
		if (desk == null)
		{
			return;
		}
		desk.SetInfo(Mgr.GetPosInfoByPosID(posid), desk.mPlayer);
		desk.ShowOper(type);
		desk.EndCd();
		if (posid == Mgr.PlayerMainIsSitDown())
		{
			HiedeRaiseInfo();
		}
		// The sound is named by the action in lower case, e.g. Oper_FOLD plays "oper_fold".
		if (StringUtility.isShowAnimtion(iMsgTime))
		{
			PubAudioPlayer.SoundPlay(type.ToString().ToLower(), PubAudioPlayer.ePubAudioType.pub);
		}
	}

	public void OnDealPokers(GameStatus type, List<int> cards, int iMsgTime)
	{
		// Shuffle starts a new hand: the board is cleared, all four reveal flags turn off, and
		// seats are redrawn with markers hidden. Any later deal first sweeps the round's bets into
		// the pot.
		if (type == GameStatus.GST_Shuffle)
		{
			mCommunityPockers.HideAllPokers();
			// 新的一局：服务器清了亮牌，上一局亮的牌放下
			for (int which = 1; which <= 4; which++)
			{
				OnShowPokerRes(which, false);
			}
			ShowAllRoleInfo(true);
		}
		else
		{
			// 新一轮：下注收进底池
			CollectBets(StringUtility.isShowAnimtion(iMsgTime));
			OnClearDeskRaise();
		}
		RefreshAll();
	}

	// 桌上的下注飞进底池；有下注时返回 true（结算动画要等它）
	private bool CollectBets(bool isShowAni)
	{
		// Every slot and mMainRoleItem is checked, and a desk counts only while its bet object is
		// visible. With animation, a goFlyBet copy starts at the bet (two parent offsets plus the
		// bet's own) and flies to the pot in 0.3 s. Each bet is then zeroed.
		bool bHave = false;
		List<PlayerDeskInfo> desks = new List<PlayerDeskInfo>();
		foreach (PlayerItem item in arrPlayerItem)
		{
			desks.Add(item.mPlayerInfo);
		}
		desks.Add(mMainRoleItem.mPlayerInfo);
		foreach (PlayerDeskInfo desk in desks)
		{
			if (!desk.goBet.activeInHierarchy)
			{
				continue;
			}
			bHave = true;
			if (isShowAni)
			{
				GameObject chip = Instantiate(desk.goFlyBet);
				chip.transform.parent = mPotItem.transform.parent;
				chip.transform.localPosition = desk.transform.parent.localPosition + desk.transform.localPosition + desk.goBet.transform.localPosition;
				chip.SetActive(true);
				UIAnim.PlayChipMove(chip, chip, mPotItem.transform.localPosition, null, 0.3f, false, false, true, 0f, false, CfgDef.EnmSoundType.NONE);
			}
			desk.SetBet(0);
		}
		// CollectPots is evaluated first, so it runs whether or not any bet was found.
		return CollectPots(isShowAni) || bHave;
	}

	// 结算：亮出的手牌和赢的筹码，动画后刷新
	IEnumerator OnGameEnd(CfgDef.EndDate date)
	{
		// The 0.5 s wait happens only when the result is animated and asks to wait.
		if (date.isShowAni && date.isWait)
		{
			yield return new WaitForSeconds(0.5f);
		}
		foreach (SettltNode node in date.result)
		{
			PlayerDeskInfo desk = DeskOf(node.posnum);
			if (desk == null)
			{
				continue;
			}
			// Cards are revealed only for other seats with a first card above zero; a grade above
			// zero shows the win.
			if (node.hand1 > 0 && node.posnum != Mgr.PlayerMainIsSitDown())
			{
				desk.ShowOmahaHanderPocker(node.hand1, node.hand2, node.hand3, node.hand4, date.isShowAni);
			}
			if (node.grade > 0)
			{
				desk.ShowWin(node.grade);
			}
		}
		// After 2 s when animated (at once otherwise), all win labels are hidden, isEndAniDoind is
		// cleared and the table is redrawn.
		if (date.isShowAni)
		{
			yield return new WaitForSeconds(2f);
		}
		foreach (PlayerItem item in arrPlayerItem)
		{
			item.mPlayerInfo.lbWin.gameObject.SetActive(false);
		}
		mMainRoleItem.mPlayerInfo.lbWin.gameObject.SetActive(false);
		isEndAniDoind = false;
		RefreshAll();
	}

	public void ReSetShowAnition()
	{
		// StopCoroutine with a name stops OnGameEnd only if it was started with StartCoroutine and
		// the same name string.
		StopCoroutine("OnGameEnd");
		isEndAniDoind = false;
		RefreshAll();
	}

	public void ResetCommuityPokersColor()
	{
		mCommunityPockers.ResetColor();
	}

	// 轮到自己：操作按钮（有预操作就直接发）；没轮到：预操作
	public void ShowRaiseInfo()
	{
		// Controls are hidden first and stay hidden unless the player is seated, playing, not
		// all-in, in a betting street, and the options are known.
		HiedeRaiseInfo();
		PosInfo mine = Mgr.GetPosInfoByPosID(Mgr.PlayerMainIsSitDown());
		if (mine == null || mine.roleStatus != RoleStatus.RS_GAME_PLAY || mine.isallin || !IsBetting() || mRoomOption == null)
		{
			return;
		}
		bool isLimitRaise = mRoomOption.game_type != GameType.TEXAS;	// 奥马哈限池
		if (Mgr.isMainRoleOper())
		{
			// If a preset action is sent, no controls are shown for this turn.
			if (DoAduoOper())
			{
				return;
			}
			UpDateAddTimeLable(Mgr.AddTimes);
			if (s_bScreenH)
			{
				bool isShowFastBtn;
				mPlayeRiseInfo.gameObject.SetActive(true);
				mPlayeRiseInfo.ShowCtrlGroup(out isShowFastBtn, isLimitRaise, true);
			}
			else
			{
				mPlayeRiseInfoV.gameObject.SetActive(true);
				mPlayeRiseInfoV.ShowCtrlGroup(isLimitRaise);
			}
		}
		else
		{
			// Not the player's turn: only the preset group of the current orientation's controls
			// is shown.
			BasePlayerControl ctrl = s_bScreenH ? mPlayeRiseInfo : mPlayeRiseInfoV;
			ctrl.gameObject.SetActive(true);
			ctrl.ShowCheckGroup();
		}
	}

	// 预选的操作：还成立就替玩家发出
	private bool DoAduoOper()
	{
		// CHECK_OR_FOLD checks when nothing is owed and folds otherwise; Check applies only when
		// nothing is owed. CALL_SOME and All_In apply only if the call still equals m_AudoAddNum.
		// CALL_ANY always calls, as all-in when the call reaches the remaining chips. A preset
		// that no longer holds returns false and stays set.
		int roomid = Mgr.CurrentRoomid;
		int call = AvatarUtility.GetMainRoleCheckNum(roomid);
		int chips = AvatarUtility.GetPlayerRemainingChips(roomid);
		OperType type;
		switch (Mgr.m_OperType)
		{
			case CfgDef.AduoOper.CHECK_OR_FOLD:
				type = call == 0 ? OperType.Oper_CHECK : OperType.Oper_FOLD;
				break;
			case CfgDef.AduoOper.FLOD:
				type = OperType.Oper_FOLD;
				break;
			case CfgDef.AduoOper.Check:
				if (call != 0)
				{
					return false;
				}
				type = OperType.Oper_CHECK;
				break;
			case CfgDef.AduoOper.CALL_SOME:
			case CfgDef.AduoOper.All_In:
				if (call != Mgr.m_AudoAddNum)
				{
					return false;
				}
				type = call == 0 ? OperType.Oper_CHECK : call >= chips ? OperType.Oper_ALLIN : OperType.Oper_CALL;
				break;
			case CfgDef.AduoOper.CALL_ANY:
				type = call == 0 ? OperType.Oper_CHECK : call >= chips ? OperType.Oper_ALLIN : OperType.Oper_CALL;
				break;
			default:
				return false;
		}
		Mgr.m_OperType = CfgDef.AduoOper.NONE;
		// The preset is cleared before sending. Calls and all-ins carry the call amount,
		// everything else 0. Example: call 200 with 150 chips under CALL_ANY sends Oper_ALLIN with
		// 200.
		SendMessage(type, type == OperType.Oper_CALL || type == OperType.Oper_ALLIN ? call : 0);
		return true;
	}

	private void HiedeRaiseInfo()
	{
		// Also cancels a pending Invoke of ShowRaiseInfo, so it cannot reopen the controls later.
		CancelInvoke("ShowRaiseInfo");
		mPlayeRiseInfo.gameObject.SetActive(false);
		mPlayeRiseInfoV.gameObject.SetActive(false);
		goAddTime.SetActive(false);
	}

	public void HideCheckNext()
	{
		goCheckNext.SetActive(false);
	}

	public void CloseITTips()
	{
		mISInfo = null;
	}

	public void OnDeuceSeven(BCDeuceSeven dsInfo)
	{
		PayDeuceSevenAni(dsInfo);
	}

	public void OnChatAction(int iFromPos, int iToPos, int id, string strRoleName)
	{
		// Server seats become client slots relative to slot 0's seat, and a negative sender stays
		// -1; this needs the seats to be built.
		int iFirst = arrPlayerItem[0].mPlayerInfo.mIdx;
		int iFrom = iFromPos < 0 ? -1 : Mgr.GetClientPosIdxByServerPosIdx(iFirst, iFromPos);
		ShowAction(iFrom, Mgr.GetClientPosIdxByServerPosIdx(iFirst, iToPos), id, strRoleName);
	}

	public void OnReviewAdd()
	{
		if (mReview.gameObject.activeInHierarchy)
		{
			mReview.OnReviewDateSuccess();
		}
	}

	// 语音不在这里播放：时长 0
	public int PlayRecordSound(byte[] data)
	{
		return 0;
	}
	#endregion

	#region 按钮
	// 买入：个人财富不够去商店；超过总带入向房主申请；否则买
	public void OnClickSureBuy()
	{
		// No funds opens the shop, and a non-positive amount does nothing.
		if (isNoMoney)
		{
			UIFormManager.OpenForm<UIShopInGame>(UILayerType.LATER_UP, ShowHideDirection.none, ShowHideDirection.none, UIAnchorType.CENTER, true, "UIShopInGame", false, "UIGame");
			return;
		}
		if (mBuyBetNum <= 0)
		{
			return;
		}
		// Asking the owner stamps iLastAddBetTime before sending, then recomputes the buy panel at
		// once. A direct buy sends the chosen amount for PlayerPosidx.
		if (isNoteCreate)
		{
			ApplyMaxBuy_Req apply = new ApplyMaxBuy_Req();
			apply.newMax = mChangeMax;
			iLastAddBetTime = ServerTime.Instance.CurServerTime;
			UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."));
			NetUtility.Send(apply, Mgr.CurrentRoomid);
			OnBuyBetChange();
			return;
		}
		BuyJettons_Req req = new BuyJettons_Req();
		req.num = mBuyBetNum;
		req.position = PlayerPosidx;
		UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."));
		NetUtility.Send(req, Mgr.CurrentRoomid);
	}

	// 坐着补充筹码
	public void OnClickBuyJetton()
	{
		ShowAddBetInfo(Mgr.PlayerMainIsSitDown(), true);
	}

	public void OnClickStandUp()
	{
		SendOperOption(OptionType.STAND_UP);
	}

	public void OnClickKeepSeat()
	{
		// The visibility of the keep-seat marker decides whether this keeps the seat or cancels
		// keeping it.
		SendOperOption(mMainRoleItem.goKeepPos.activeSelf ? OptionType.CANCEL_KEEP_SEAT : OptionType.KEEP_SEAT);
	}

	public void OnClickLeave()
	{
		SendOperOption(OptionType.LEAVE_ROOM);
	}

	private void SendOperOption(OptionType type)
	{
		// Each option request shows the wait block, then goes to RoomMgr's current room.
		OperOption_Req req = new OperOption_Req();
		req.type = type;
		UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."));
		NetUtility.Send(req, Mgr.CurrentRoomid);
	}

	public void OnClickBegin()
	{
		SendHouseOwnerOper(OperTypeByHouseOwner.START);
	}

	public void OnClickPause()
	{
		// Each owner toggle sends the opposite of the current state: the room status here, and the
		// stranger and voice flags in the next two methods.
		SendHouseOwnerOper(Mgr.GetCurrentRoomStatus() == RoomStatus.RST_Pause ? OperTypeByHouseOwner.RESUME : OperTypeByHouseOwner.PAUSE);
	}

	public void OnClickLock()
	{
		SendHouseOwnerOper(mRoomOption.stranger ? OperTypeByHouseOwner.UNLOCK_ROOM : OperTypeByHouseOwner.LOCK_ROOM);
	}

	public void OnClickBanChat()
	{
		SendHouseOwnerOper(mRoomOption.voice ? OperTypeByHouseOwner.BAN_CHAT : OperTypeByHouseOwner.ALLOW_CHAT);
	}

	public void OnClickDismiss()
	{
		UIMessageBox.ShowMessage(StringUtility.Localize(20000020, "提示"), "确定解散牌局？", gameObject, "OnSureDismiss");
	}

	public void OnSureDismiss(UIMessageBox.Message msg)
	{
		// Only an OK result dismisses; OnClickDismiss names this callback.
		if (msg.result == UIMessageBox.eResult.ok)
		{
			SendHouseOwnerOper(OperTypeByHouseOwner.DISMISS);
		}
	}

	private void SendHouseOwnerOper(OperTypeByHouseOwner oper)
	{
		HouseOwnerOper_Req req = new HouseOwnerOper_Req();
		req.oper = oper;
		UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."));
		NetUtility.Send(req, Mgr.CurrentRoomid);
	}

	// 亮自己的第 which 张牌，再点收回
	public void OnClickShowPoker(int which)
	{
		PlayerItem me = mMainRoleItem;
		// Hold'em has two reveal flags and Omaha four, and which counts from 1. Example: which = 3
		// in Hold'em returns without sending.
		bool[] shown = mRoomOption == null || mRoomOption.game_type == GameType.TEXAS
			? new bool[] { me.isShowPoker1, me.isShowPoker2 }
			: new bool[] { me.isShowOmhaPoler1, me.isShowOmhaPoler2, me.isShowOmhaPoler3, me.isShowOmhaPoler4 };
		if (which > shown.Length)
		{
			return;
		}
		ShowPoker_Req req = new ShowPoker_Req();
		req.which = which;
		// Asks for the opposite of the current state, so a second tap hides the card again.
		req.isshow = !shown[which - 1];
		UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."));
		NetUtility.Send(req, Mgr.CurrentRoomid);
	}

	public void ShowOtherRoleInfo(int roleid)
	{
		// Remembers which player the reply is for.
		iTempRoleID = roleid;
		GetOtherInfo_Req req = new GetOtherInfo_Req();
		req.roleid = roleid;
		UIWaitBlock.ShowUI(StringUtility.Localize(20000125, "获取信息中..."));
		NetUtility.Send(req, -1, 2, string.Empty);
	}

	public void OnCloseOtherRoleInfo()
	{
		mOtherRoleInfo.gameObject.SetActive(false);
	}

	// 待处理的申请（进房、带入）
	public void OnClickTask()
	{
		UIPokerNews.ShowTips(gameObject.name);
	}

	public void OnClickRoomInfo()
	{
		mRoomInfoItem.Open();
	}

	public void OnClickZhanji()
	{
		mRecordView.Open();
	}

	public void OnCloseZhanji()
	{
		mRecordView.Close();
	}

	public void OnClickReview()
	{
		bool isStarted = mReview.isOpenUI;
		mReview.gameObject.SetActive(true);
		if (isStarted)
		{
			mReview.InitReviewInfo();
		}
	}

	public void OnCloseReview()
	{
		mReview.gameObject.SetActive(false);
	}

	public bool GetScreenLocked()
	{
		return s_bScreenLocked;
	}

	// 锁定屏幕方向
	public void SetScreenLocked(bool bLocked)
	{
		// Locking turns off autorotation in all four directions and unlocking turns it back on;
		// the choice is saved under the key _OnShow reads.
		s_bScreenLocked = bLocked;
		PlayerPrefs.SetInt("SYScreenLocked", bLocked ? 1 : 0);
		Screen.autorotateToLandscapeLeft = !bLocked;
		Screen.autorotateToLandscapeRight = !bLocked;
		Screen.autorotateToPortrait = !bLocked;
		Screen.autorotateToPortraitUpsideDown = !bLocked;
	}

	public void OnMoneyChange()
	{
		// Gold is refreshed only while the buy panel is open.
		if (isShowAddBet)
		{
			OnUpdateSelfGoldChange();
		}
	}
	#endregion
}
