/*
 * SetInfo redraws a seat from its PosInfo and RoleInfoInRoom and asks RoomMgr whose cards may
 * show. The other methods are called by the table for bets, actions, countdowns, emotes, hand
 * reveals and the 7-2 payout. Update keeps the countdown label ticking toward the deadline set in
 * UpdateTimes.
 */
using GameProtocol;
using UnityEngine;

/// <summary>
/// 一个座位上的玩家：头像、名字、筹码、本轮下注、状态、倒计时、亮出的手牌。
/// mIdx 和 mPlayerDeskIdx 都是这个座位的服务器座位号（UIGame 按它旋转座位）。
/// </summary>
public class PlayerDeskInfo : MonoBehaviour
{
	public UISprite spPlayerHead;
	public UISprite spStatue;			// 看牌、跟注、加注、弃牌、全下
	public UILabel lbName;
	public UILabel lbJetton;
	public GameObject goBet;			// 桌上的下注
	public UILabel lbBet;
	public GameObject goTimer;
	public UILabel lbTimer;
	public GameObject goAllinTips;
	public GameObject goFGBlock;		// 说话中
	public GameObject goFlyBet;			// 飞向底池的筹码
	public UILabel lbWin;				// 结算、7-2 的输赢
	public UISprite spExpression;
	public UISprite spHand1;			// 亮出的手牌
	public UISprite spHand2;
	public UISprite spHand3;
	public UISprite spHand4;

	/// <summary>
	/// Stays -1 until PlayerItem.InitCommpentState assigns the seat number.
	/// </summary>
	public int mIdx = -1;
	public int mPlayerDeskIdx;
	public RoleInfoInRoom mPlayer;
	public PosInfo mPos;

	/// <summary>
	/// Deadline in local Time.time seconds, set by UpdateTimes and read every frame by Update.
	/// </summary>
	private float m_fEndTime;
	/// <summary>
	/// Amount held between SetTepmDeuceSevenBet and RushDecueSevenWinNuM.
	/// </summary>
	private int m_iDeuceSevenNum;

	// 预制体的层次（占位体没有时补上）：倒计时的数字在倒计时里，下注数在桌上的下注里，随之隐藏
	void Awake()
	{
		// The check skips re-parenting when the prefab already has this hierarchy; it compares
		// only the timer label.
		if (lbTimer.transform.parent != goTimer.transform)
		{
			lbTimer.transform.parent = goTimer.transform;
			lbBet.transform.parent = goBet.transform;
		}
	}

	// 按座位和玩家刷新
	public void SetInfo(PosInfo pos, RoleInfoInRoom role)
	{
		mPos = pos;
		mPlayer = role;
		// A null role hides the whole seat and returns before any label is touched.
		gameObject.SetActive(role != null);
		if (role == null)
		{
			return;
		}
		// A friend remark takes priority over the server name.
		ChangrRoleName(Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(role.id) ?? role.name);
		lbJetton.text = StringUtility.ToCurrency(role.jetton);
		// A seat with no PosInfo shows no bet.
		SetBet(pos != null ? pos.num : 0);
		bool isFold = pos != null && pos.roleStatus == RoleStatus.FOLD;
		spPlayerHead.color = isFold ? Color.gray : Color.white;
		goAllinTips.SetActive(pos != null && pos.isallin);
		// 别人的手牌：亮过的，或结算时开出的（到下一局为止）
		RoomMgr mgr = Singleton<RoomMgr>.Instance;
		// Cards stay hidden unless all of these hold: the seat has cards, it is not the main
		// player's own seat, and either it has shown cards or the game is settling; for example,
		// an opponent with cards at settlement is drawn, but not mid-hand unless shown.
		if (pos == null || pos.hand1 + pos.hand2 + pos.hand3 + pos.hand4 <= 0 || pos.posid == mgr.PlayerMainIsSitDown()
			|| !(mgr.PosIsShowPoker(pos.posid) || mgr.GetCurrentGameStatus() == GameStatus.SETTLEMENT))
		{
			ShowOmahaHanderPocker(0, 0, 0, 0, false);
		}
		else
		{
			ShowOmahaHanderPocker(pos.hand1, pos.hand2, pos.hand3, pos.hand4, false);
		}
	}

	public void SetBet(int num)
	{
		// At 0 the bet chip hides, but the label text is still updated.
		goBet.SetActive(num > 0);
		lbBet.text = StringUtility.ToCurrency(num);
	}

	// 显示本次操作：看牌、跟注、加注、全下、弃牌
	public void ShowOper(OperType type)
	{
		spStatue.gameObject.SetActive(true);
		// The sprite name comes from the lowercased enum name; for example, Oper_FOLD gives
		// oper_oper_fold, so the atlas sprites must match that pattern.
		spStatue.spriteName = "oper_" + type.ToString().ToLower();
		if (type == OperType.Oper_FOLD)
		{
			// Only folding greys the head here; SetInfo is what turns it white again.
			RushPlayerColor();
		}
	}

	public void ChangrRoleName(string strName)
	{
		lbName.text = strName;
	}

	// 弃牌后头像变灰
	public void RushPlayerColor()
	{
		spPlayerHead.color = Color.gray;
	}

	// 还剩 iLeft 秒
	public void UpdateTimes(int iLeft)
	{
		// Negative time left is clamped to 0, so a deadline that has passed shows 0 at once.
		m_fEndTime = Time.time + Mathf.Max(0, iLeft);
		goTimer.SetActive(true);
		lbTimer.text = Mathf.Max(0, iLeft).ToString();
	}

	// 到服务器时间 iEndTime 为止
	public void UpdateCDTimes(int iEndTime)
	{
		// For example, an end time of 1000 with server time 985 gives 15 seconds.
		UpdateTimes(iEndTime - Singleton<ServerTime>.Instance.CurServerTime);
	}

	public void EndCd()
	{
		goTimer.SetActive(false);
	}

	void Update()
	{
		if (goTimer != null && goTimer.activeSelf)
		{
			// Rounds up, so 14.2 seconds left shows 15 and the label reads 0 only once the
			// deadline passes; the timer stays visible until EndCd.
			lbTimer.text = Mathf.Max(0, Mathf.CeilToInt(m_fEndTime - Time.time)).ToString();
		}
	}

	public void PlayerExpression(int id)
	{
		CfgDef.CFG_Action action = Singleton<ConfAction>.Instance.GetExpressionByID(id);
		// An unknown id clears the sprite name but still shows the expression object.
		spExpression.spriteName = action != null ? action.m_Action : string.Empty;
		spExpression.gameObject.SetActive(true);
		// Cancelling restarts the two-second hide for each new expression; HideExpression is
		// invoked by name.
		CancelInvoke("HideExpression");
		Invoke("HideExpression", 2f);
	}

	public void HideExpression()
	{
		spExpression.gameObject.SetActive(false);
	}

	public void ShowHanderPocker(int ihand1, int ihand2, bool isShowAni)
	{
		ShowOmahaHanderPocker(ihand1, ihand2, 0, 0, isShowAni);
	}

	/// <summary>
	/// The cards switch at once, whatever isShowAni is.
	/// </summary>
	public void ShowOmahaHanderPocker(int ihand1, int ihand2, int ihand3, int ihand4, bool isShowAni)
	{
		ShowHand(spHand1, ihand1);
		ShowHand(spHand2, ihand2);
		ShowHand(spHand3, ihand3);
		ShowHand(spHand4, ihand4);
	}

	private static void ShowHand(UISprite sp, int card)
	{
		// Only positive values show; 0 and negative values hide the sprite.
		sp.gameObject.SetActive(card > 0);
		sp.spriteName = CardUtility.GetPokerSpriteName(card);
	}

	// 7-2：付给赢家，筹码飞过去
	public void GetDeuceSevenBet(Vector3 v3Target, int num)
	{
		// The payer shows the amount as a loss.
		ShowWin(-num);
		GameObject chip = Instantiate(goFlyBet);
		chip.transform.parent = transform.parent;
		// The copy is placed under the seat's parent at the seat position plus the template's
		// local offset, and the template itself stays hidden and untouched.
		chip.transform.localPosition = transform.localPosition + goFlyBet.transform.localPosition;
		chip.SetActive(true);
		UIAnim.PlayChipMove(chip, chip, v3Target, null, 0.8f, false, false, true, 0, false, CfgDef.EnmSoundType.NONE);
	}

	// 7-2 赢家：筹码飞到后显示
	public void SetTepmDeuceSevenBet(int num)
	{
		m_iDeuceSevenNum = num;
	}

	public void RushDecueSevenWinNuM()
	{
		ShowWin(m_iDeuceSevenNum);
	}

	public void ShowWin(int num)
	{
		lbWin.gameObject.SetActive(num != 0);
		// Zero hides the label; its text would otherwise read -0.
		lbWin.text = (num > 0 ? "+" : "-") + StringUtility.ToCurrency(Mathf.Abs(num));
		// Wins are drawn in red (255, 95, 95) and losses in green (88, 214, 141).
		lbWin.color = num > 0 ? new Color(1f, 95 / 255f, 95 / 255f) : new Color(88 / 255f, 214 / 255f, 141 / 255f);
	}
}
