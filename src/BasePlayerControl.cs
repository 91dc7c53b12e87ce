/*
 * Drives the local player's betting controls in a poker room. It covers fold, check or call,
 * raise, five quick-raise buttons, a raise slider panel and the pre-action toggles shown while
 * waiting. ShowCtrlGroup runs when the player may act: it reads the highest bet and the player's
 * chips from RoomMgr and AvatarUtility, sets isCheck, isAllIn, isBtnAddIsAllIn and mCallNum, and
 * calls InitFastBtnsInfo to price the quick buttons when raising is possible. ShowCheckGroup shows
 * the pre-action toggles instead, and OnCheckBtn stores the choice in RoomMgr's m_OperIdx,
 * m_OperType and m_AudoAddNum. Raise amounts are handled as the player's total bet for the round,
 * and the request sent through SendMessage carries only the part not yet posted.
 */
using System;
using UnityEngine;
using GameProtocol;

public class BasePlayerControl : MonoBehaviour
{
	public GameObject goFold;                    // 弃牌
	public GameObject goCheckOrCall;             // 让牌 或者 跟注
	public GameObject goRaise;                   // 加注
	public UILabel lbCheckOrCall;                // 是否让牌跟注Label
	public UILabel lbAllInOrAddRaise;            // 是否All In或者加注
	
	public GameObject goBeforehandOpertion;      // 预操作
	public GameObject goAduoLook;                // 自动看牌
	public GameObject goAduoCheckSome;           // 自动跟注
	public GameObject goAduoCheckAny;            // 自动让牌
	public UIToggle tgAduoLook;                  // 选中看或弃预操作
	public UIToggle tgAduoCheckSome;             // 选中跟注预操作
	public UIToggle tgAduoCheckAny;              // 选中让牌预操作
	public UILabel lbAduoLookOrFold;             // 看或弃Lable值
	public UILabel lbAduoCheckSome;              // 自动跟注Lable值
	public UILabel lbAduoCheckAnu;               // 自动让牌Lable值
	
	public GameObject goAddGold;                 // 加注界面
	public UISlider sdSelectRaiseNum;            // 滑动条选中加注的值
	public UILabel lbAddRaiseNum;                // 选中加注金额的Label
	public UILabel lbFast1;                      // 快速设置加注的值1
	public UILabel lbFast2;                      // 快速设置加注的值2
	public UILabel lbFast3;                      // 快速设置加注的值3
	public UILabel lbFast4;                      // 快速设置加注的值4
	public UILabel lbFast5;                      // 快速设置加注的值5
	public UILabel lbBtnAdd1;                    // 快速设置按钮1
	public UILabel lbBtnAdd2;                    // 快速设置按钮2
	public UILabel lbBtnAdd3;                    // 快速设置按钮3
	public UILabel lbBtnAdd4;                    // 快速设置按钮4
	public UILabel lbBtnAdd5;                    // 快速设置按钮5
	public UIButton btn1;                        // 按钮1
	public UIButton btn2;                        // 按钮2
	public UIButton btn3;                        // 按钮3
	public UIButton btn4;                        // 按钮4
	public UIButton btn5;                        // 按钮5
	public UILabel lbBtn4NotHave;                // 按钮4不存在
	public UILabel lbBtn5NotHave;                // 按钮5不存在
	public UILabel lbAddTo;                      // 加注到的位置
	public UISprite spAddTo;                     // 背后加注到的背景图片
	
	/// <summary>
	/// True once the highest bet exceeds the big blind, at later game statuses, or under limited
	/// raise. When false, quick buttons 1 to 3 offer 2, 3 and 4 big blinds, and buttons 4 and 5 do
	/// nothing.
	/// </summary>
	public bool isSomeOneAddRaise = false;       // 别人是否加注过了
	
	/// <summary>
	/// Operations that the three pre-action toggles stand for. ShowCheckGroup rewrites Oper1 and
	/// Oper2 for the amount to call, and OnCheckBtn copies the ticked one into RoomMgr.
	/// </summary>
	protected CfgDef.AduoOper Oper1 = CfgDef.AduoOper.NONE;        // 自动操作第1个为看或弃
	protected CfgDef.AduoOper Oper2 = CfgDef.AduoOper.CALL_SOME;   // 自动操作第2个为跟注
	protected CfgDef.AduoOper Oper3 = CfgDef.AduoOper.CALL_ANY;    // 自动操作第3个为让牌或弃
	
	/// <summary>
	/// Only written, in UpdateSliderCount: restMoney / 400 when the step count is capped, otherwise
	/// 0.
	/// </summary>
	protected double tempstep;               // 滑动条每一步的值
	protected bool isCheck;					// 是否看牌（让牌）
	protected bool isAllIn;					// 是否All In
	protected bool isBtnAddIsAllIn;          // 加注按钮是否为Allin按钮
	
	/// <summary>
	/// Target total bet for the round ("raise to"), not the increment; OnClickSureAddRaise
	/// subtracts what the player has already posted.
	/// </summary>
	protected int mAddRaiseNum;              // 加注的数量
	protected int mCallNum;                  // 跟注数量（让牌的话为0）
	protected int mMinAddRaiseNum;           // 最小加注的值
	/// <summary>
	/// Max raise as described: total chips minus the call amount.
	/// </summary>
	protected int mMaxAddRaiseNum;           // 最大加注的值（当前总筹码 - 跟注的值）
	protected int mTotalAddRaiseNum;         // 玩家所有筹码的值

	protected int mHalfPot;                  // 一半底池的值
	protected int m3fenzhi2pot;               // 2/3底池的值
	protected int myibeiPot;                 // 一倍池底的值
	protected int mValue4;                   // 按钮4的值
	protected int mValue5;                   // 按钮5的值
	
	/// <summary>
	/// Amount the second pre-action toggle would put in: the call amount, or all remaining chips
	/// when they don't exceed it. It is 0 when there is nothing to call.
	/// </summary>
	protected int CurrentCheckNum;           // 当前可跟注数量
	protected bool isLimitRaise;             // 是否限制加注
	
	/// <summary>
	/// Multipliers of buttons 1 to 5, taken from arRaiseValue or from a custom percentage divided
	/// by 100. The values -2 and -1 mark min raise and all-in.
	/// </summary>
	protected float fValue1;
	protected float fValue2;
	protected float fValue3;
	protected float fValue4;
	protected float fValue5;
	
	protected int iCurFastBtn1Type = -1;    // 1：1/2底池，2：最小加注，3：All In，4：1/3底池，5：2/3底池，6：3/4底池，7：一倍底池，8：1.5倍底池，9：自定义
	protected int iCurFastBtn1Value = -1;
	protected int iCurFastBtn2Type = -1;
	protected int iCurFastBtn2Value = -1;
	protected int iCurFastBtn3Type = -1;
	protected int iCurFastBtn3Value = -1;
	protected int iCurFastBtn4Type = -1;
	protected int iCurFastBtn4Value = -1;
	protected int iCurFastBtn5Type = -1;
	protected int iCurFastBtn5Value = -1;
	
	/// <summary>
	/// Remembers whether ShowCtrlGroup left the quick buttons visible, so ChangeQuickBtnInfo
	/// rebuilds them only in that case.
	/// </summary>
	protected bool bShowQuickBtns;
	
	/// <summary>
	/// Indexed by button type minus 1, in the order listed at iCurFastBtn1Type. Type 2 (-2) means
	/// minimum raise and type 3 (-1) means all-in; the rest are fractions of pot plus call. Type 9
	/// has no entry and uses its own percentage.
	/// </summary>
	protected float[] arRaiseValue = {0.5f, -2f, -1f, 0.33f, 0.67f, 0.75f, 1f, 1.5f};
	
	/// <summary>
	/// Button captions filled lazily, in the same index order as arRaiseValue. The V set breaks
	/// lines for the vertical layout and the H set is single-line for the horizontal one.
	/// </summary>
	protected string[] arStrFastBtnV;
	protected string[] arStrFastBtnH;
	
	/// <summary>
	/// Slider scale for CountRasieNum. Each bucket spans 10 notches, and one notch in bucket i
	/// advances SCALE_TIMES[i] small-blind steps, so each start is the previous start plus 10 times
	/// its step: 0, 10, 30, 80, 180, 380, 880.
	/// </summary>
	private static int[] SCALE_TIMES = new int[]{1, 2, 5, 10, 20, 50, 100}; // 每一区间份数
    private static int[] SCALE_START_NUM = new int[]{0, 10, 30, 80, 180, 380, 880}; // 每一区间起始点
	
	/// <summary>
	/// DateTime ticks of the last slider sound, used to space out the "r_set" sound.
	/// </summary>
	public long s_nLastPlaySound;
	
	
	// 显示加注组
	/// <summary>
	/// 显示加注
	/// </summary>
	/// <param name="isLimitRaise">Is limit raise.</param>
	public void ShowCtrlGroup(out bool isShowFastBtn, bool isLimitRaise, bool bH)
	{
		// The flag is kept because InitFastBtnsInfo, and through it CountRasieNum, reads it. The
		// panel is reset to the main action buttons with the raise panel closed, and the quick
		// buttons are assumed available until a case below turns them off.
		this.isLimitRaise = isLimitRaise;
		if(goBeforehandOpertion)
		{
			goBeforehandOpertion.SetActive(false);
		}
		goFold.SetActive(true);
		goCheckOrCall.SetActive(true);
		goRaise.SetActive(true);
		goAddGold.SetActive(false);
		isShowFastBtn = true;
		
		// 城市模式修改，修改判断逻辑，使用：获取当前玩家还需要下的金额 对比 位置上下的金额， 来判断是否 是 看牌
		//1. 计算出玩家当前还需要跟的钱
		int callnum = Singleton<RoomMgr>.Instance.m_HeightBlind - AvatarUtility.GetCurrentAddRaiseNum(Singleton<RoomMgr>.Instance.CurrentRoomid);
		// The amount to call is the highest bet minus what the player has already posted this
		// round. For example, highest 200 with 200 posted gives 0, so the left button becomes a
		// check with nothing to send.
		if (callnum <= 0)
		{
			//可用去下注的筹码 = 玩家当前剩余的筹码 - 重注金额
			lbCheckOrCall.text = StringUtility.Localize(20000026,"看牌");
			mCallNum = 0;
			isCheck = true;
			isAllIn = false;
			//如果可用筹码大于0, 说明可以进入注池
			int marise = AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid) - AvatarUtility.GetPlayerMustRaiseNum();
			// If chips beyond the required bet remain, the raise button opens the raise panel.
			// Otherwise it turns into a direct all-in and the quick buttons are dropped.
			if (marise > 0)
			{
				lbAllInOrAddRaise.text = StringUtility.Localize(20000017,"加注");
				isBtnAddIsAllIn = false;
			}
			else // 如果可用筹码小于0, 说明已经全下了，可用筹码 无法再下注， 加注 变为 allin
			{
				lbAllInOrAddRaise.text = StringUtility.Localize(20000028,"All In");
				isBtnAddIsAllIn = true;
				isShowFastBtn = false;
			}
		}
		else
		{
			//1. 可用筹码 = 当前筹码 - 当前可用注池数
			int mAllKeyong = AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid) - Singleton<RoomMgr>.Instance.m_HeightBlind + AvatarUtility.GetCurrentAddRaiseNum(Singleton<RoomMgr>.Instance.CurrentRoomid);
			// 2. 如果当前筹码大于等于当前应该下的注，显示跟注
			if (mAllKeyong > 0)
			{
				lbCheckOrCall.text = StringUtility.Localize(20000027,"跟注\n") + StringUtility.ToCurrency(callnum);
				isCheck = false;
				isAllIn = false;
				mCallNum = callnum;
				
				// 3. 计算可用筹码（当前筹码 - 注池） 如果大于0 则说明可以进入注池 继续下注 否则 allin
				int marise = AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid) - AvatarUtility.GetPlayerMustRaiseNum();
				if (marise > 0)
				{
					lbAllInOrAddRaise.text = StringUtility.Localize(20000017,"加注");
					isBtnAddIsAllIn = false;
				}
				else
				{
					lbAllInOrAddRaise.text = StringUtility.Localize(20000028,"All In");
					isBtnAddIsAllIn = true;
					isShowFastBtn = false;
				}
			}
			// 4. 展示ALLIN 跟注--全下
			else
			{
				// Calling is an all-in for all remaining chips here, so there is nothing left to
				// raise with and the raise button is hidden.
				lbCheckOrCall.text = StringUtility.Localize(20000028,"All In");
				//当前筹码等于跟注数
				isCheck = false;
				isAllIn = true;
				mCallNum = AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid);
				goRaise.SetActive(false);
				isShowFastBtn = false;
			}
		}
		
		//增加判断：场面上所有未all-in的玩家下注筹码不够本轮下注池时，则删除加注按钮。
		int iCanMatchNum = 0;
		
		// Raising is kept only if at least one other seated player can still answer. That player
		// must not be all-in or in PS_NOSEE status, must be in RS_GAME_PLAY, and must have chips
		// plus posted amount of at least the highest bet. Once one is found, every inner loop
		// breaks at once. If the room info is null, this test is skipped.
		RoomInfo rf = Singleton<RoomMgr>.Instance.GetRoomInfoByRoomID();
		if (rf != null) 
		{
			foreach(RoleInfoInRoom info in rf.roleinfo)
			{
				if(info.position == -1) continue;
				if(info.id == AvatarUtility.GetPlayerID()) continue;
				int rolejetton = info.jetton; //玩家剩余筹码
				foreach (PosInfo posinfo in rf.pos)
				{
					if(iCanMatchNum > 0) break;
					if(posinfo.roleid_cur == 0) 
					{
						continue;
					}
					if(posinfo.isallin) continue;
					if(posinfo.status == PosStatus.PS_NOSEE) continue;
					if(posinfo.roleStatus == RoleStatus.RS_GAME_PLAY && info.id == posinfo.roleid_cur && (rolejetton + posinfo.num) >= Singleton<RoomMgr>.Instance.m_HeightBlind )
					{
						iCanMatchNum ++;
						break;
					}
				}
			}
			if (iCanMatchNum == 0)
			{
				goRaise.SetActive(false);
				isShowFastBtn = false;
			}
		}
		
		// The quick buttons are filled before the next check. So when that check hides the raise
		// button, bShowQuickBtns is still false and ChangeQuickBtnInfo won't refresh them.
		if(isShowFastBtn)
		{
			InitFastBtnsInfo(bH);
		}
		
		// When RoomMgr's GetMainRoleIsLastTrunRaiseNum is true, the raise button is hidden even if
		// every test above allowed it.
		if(goRaise.activeInHierarchy && Singleton<RoomMgr>.Instance.GetMainRoleIsLastTrunRaiseNum)
		{
			goRaise.SetActive(false);
			isShowFastBtn = false;
		}
		
		bShowQuickBtns = isShowFastBtn;
	}
	
	// 显示看牌组
	public virtual void ShowCheckGroup()
	{
		// Shown when the player can't act yet. The action buttons and raise panel are hidden in
		// favour of the pre-action toggles. The third toggle's object stays inactive, so only the
		// first two can be ticked.
		goFold.SetActive(false);
		goCheckOrCall.SetActive(false);
		goRaise.SetActive(false);
		goAddGold.SetActive(false);
		if(goBeforehandOpertion)
		{
			goBeforehandOpertion.SetActive(true);
		}
		
		goAduoLook.SetActive(true);
		goAduoCheckSome.SetActive(true);
		goAduoCheckAny.SetActive(false);
		
		// 新的一轮才会刷新快速按键
		if(Singleton<RoomMgr>.Instance.isShowAudo == false)
		{
			// 每次进入这个按钮要设置为初始化
			tgAduoLook.value = false;
			// The first visit since isShowAudo was cleared unticks every toggle and clears the
			// choice stored in RoomMgr, so a pre-action never carries over into that round.
			tgAduoCheckAny.value = false;
			tgAduoCheckSome.value = false;
			
			Singleton<RoomMgr>.Instance.m_OperIdx = 0;
			Singleton<RoomMgr>.Instance.m_OperType = CfgDef.AduoOper.NONE;
			Singleton<RoomMgr>.Instance.m_AudoAddNum = 0;
			
			CurrentCheckNum = 0;
			
			// This is the amount still needed to match the highest bet, taken from the main role's
			// seat. If it is positive, the toggles offer fold and call, or all-in when remaining
			// chips don't exceed it. Otherwise they offer check-or-fold and check.
			int checkNum = Singleton<RoomMgr>.Instance.m_HeightBlind - Singleton<RoomMgr>.Instance.GetPosInfoByPosID(Singleton<RoomMgr>.Instance.mMainRoleInfoInRoom.position).num;
			if (checkNum > 0)
			{
				lbAduoLookOrFold.text = StringUtility.Localize(20000052,"弃牌");
				Oper1 = CfgDef.AduoOper.FLOD; 
				
				if (AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid) > checkNum)  // 如果剩余筹码足以跟注
				{
					lbAduoCheckSome.text = StringUtility.Localize(20000051,"跟") + StringUtility.ToCurrency(checkNum); //需要跟注
					CurrentCheckNum = checkNum;
					Oper2 = CfgDef.AduoOper.CALL_SOME;
				}
				else  // 肯定需要all-in
				{
					lbAduoCheckSome.text = StringUtility.Localize(20000028,"All-in");
					CurrentCheckNum = AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid);
					Oper2 = CfgDef.AduoOper.All_In;
				}
			}
			else
			{
				lbAduoLookOrFold.text = StringUtility.Localize(10000056,"看或弃");
				Oper1 = CfgDef.AduoOper.CHECK_OR_FOLD;
				lbAduoCheckSome.text = StringUtility.Localize(20000026,"看牌");
				Oper2 = CfgDef.AduoOper.Check;
			}
		}
		else  // 如果上一轮刷新过了，这次不刷新点亮按钮
		{
			// On later visits the labels are recomputed the same way, but the ticked toggle is
			// kept and the stored choice is reapplied below.
			CurrentCheckNum = 0;
			int checkNum = Singleton<RoomMgr>.Instance.m_HeightBlind - Singleton<RoomMgr>.Instance.GetPosInfoByPosID(Singleton<RoomMgr>.Instance.mMainRoleInfoInRoom.position).num;
			if (checkNum > 0)
			{
				lbAduoLookOrFold.text = StringUtility.Localize(20000052,"弃牌");
				Oper1 = CfgDef.AduoOper.FLOD;
				if (AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid) > checkNum)  // 如果剩余筹码足以跟注
				{
					lbAduoCheckSome.text = StringUtility.Localize(20000051,"跟") + StringUtility.ToCurrency(checkNum); //需要跟注
					CurrentCheckNum = checkNum;
					Oper2 = CfgDef.AduoOper.CALL_SOME;
				}
				else  // 肯定需要all-in
				{
					lbAduoCheckSome.text = StringUtility.Localize(20000028,"All-in");
					CurrentCheckNum = AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid);
					Oper2 = CfgDef.AduoOper.All_In;
				}
			}
			else
			{
				lbAduoLookOrFold.text = StringUtility.Localize(10000056,"看或弃");
				Oper1 = CfgDef.AduoOper.CHECK_OR_FOLD;
				lbAduoCheckSome.text = StringUtility.Localize(20000026,"看牌");
				Oper2 = CfgDef.AduoOper.Check;
			}
			
			// A stored call choice is restored only if its operation and amount still match the
			// recomputed ones. If the bet changed after the player ticked "call X", the toggle is
			// unticked. Each case then calls OnCheckBtn, which writes RoomMgr's choice again from
			// the toggles.
			if(Singleton<RoomMgr>.Instance.m_OperIdx != 0)
			{
				switch(Singleton<RoomMgr>.Instance.m_OperIdx)
				{
				case 1:
					tgAduoLook.value = true;
					OnCheckBtn();
					break;
				case 2:
					if(Singleton<RoomMgr>.Instance.m_OperType == Oper2 && Singleton<RoomMgr>.Instance.m_AudoAddNum == CurrentCheckNum)
					{
						tgAduoCheckSome.value = true;
						OnCheckBtn();
					}
					else
					{
						tgAduoCheckSome.value = false;
						OnCheckBtn();
					}
					break;
				case 3:
					tgAduoCheckAny.value = true;
					OnCheckBtn();
					break;
				default:
					break;
				}
			}
		}
		
		// Marks the toggles as set up, so later calls keep the player's choice until RoomMgr
		// clears this flag.
		Singleton<RoomMgr>.Instance.isShowAudo = true;
	}
	
	protected void InitFastBtnsInfo(bool bH)
	{
		// Captions are built once per instance with the localized pot word. Their order must match
		// arRaiseValue, because both are indexed by button type minus 1.
		if(arStrFastBtnV == null)
		{
			arStrFastBtnV = new string[]{"1/2\n" + StringUtility.Localize(20000040,"底池"), StringUtility.Localize(10000250,"最小\n加注"), "All In", "1/3\n" + StringUtility.Localize(20000040,"底池"), "2/3\n" + StringUtility.Localize(20000040,"底池"), "3/4\n" + StringUtility.Localize(20000040,"底池"), StringUtility.Localize(20000332,"一倍") + "\n" + StringUtility.Localize(20000040,"底池"), StringUtility.Localize(10000251,"1.5倍\n底池")};
		}
		
		if(arStrFastBtnH == null)
		{
			arStrFastBtnH = new string[]{"1/2" + StringUtility.Localize(20000040,"底池"), StringUtility.Localize(10000247,"最小加注"), "All In", "1/3" + StringUtility.Localize(20000040,"底池"), "2/3" + StringUtility.Localize(20000040,"底池"), "3/4" + StringUtility.Localize(20000040,"底池"), StringUtility.Localize(10000248,"一倍底池"), StringUtility.Localize(10000249,"1.5倍底池")};
		}
		
		// Below GS_GAME_PLAY_THREE, the flag is true only when someone has bet above the big
		// blind, e.g. highest 400 against a big blind of 200. From that status on, or under
		// limited raise, it is always true.
		if(Singleton<RoomMgr>.Instance.GetCurrentGameStatus() < GameStatus.GS_GAME_PLAY_THREE)
		{
			if(Singleton<RoomMgr>.Instance.m_HeightBlind > Singleton<RoomMgr>.Instance.GetRoomBigBlind())
			{
				isSomeOneAddRaise = true;
			}
			else
			{
				isSomeOneAddRaise = false;
			}
		}
		else
		{
			isSomeOneAddRaise = true;
		}
		
		if(isLimitRaise)
		{
			isSomeOneAddRaise = true;
		}
		
		// Button amounts are reset each time. When nobody has raised, buttons 1 to 3 keep 0 here,
		// and their click handlers price themselves from the big blind instead.
		mHalfPot = 0;
		m3fenzhi2pot = 0;
		myibeiPot = 0;
		mValue4 = 0;
		mValue5 = 0;
		
		// 每次进来都把所有按钮恢复默认状态
		btn1.gameObject.SetActive(true);
		// Every button starts active, enabled and white. The checks below only ever disable or dim
		// them, so nothing stays greyed from an earlier hand.
		btn2.gameObject.SetActive(true);
		btn3.gameObject.SetActive(true);
		btn4.gameObject.SetActive(true);
		btn5.gameObject.SetActive(true);
		btn1.isEnabled = true;
		btn2.isEnabled = true;
		btn3.isEnabled = true;
		btn4.isEnabled = true;
		btn5.isEnabled = true;
		lbBtnAdd1.color = Color.white;
		lbBtnAdd2.color = Color.white;
		lbBtnAdd3.color = Color.white;
		lbBtnAdd4.color = Color.white;
		lbBtnAdd5.color = Color.white;
		lbFast1.color = Color.white;
		lbFast2.color = Color.white;
		lbFast3.color = Color.white;
		lbFast4.color = Color.white;
		lbFast5.color = Color.white;
		// Half-transparent white, used to dim the captions of disabled buttons.
		Color col = new Color(1, 1, 1, 0.5f);
		
		int roomid = Singleton<RoomMgr>.Instance.CurrentRoomid;
		int iCurPlayerRaise = AvatarUtility.GetCurrentAddRaiseNum(roomid);
		int small = Singleton<RoomMgr>.Instance.GetSmallBlind();
		int allPotK = AvatarUtility.GetCurrentAllPotNum();// 总底池数
		int playerCanallK = AvatarUtility.GetPlayerRemainingChips(roomid);
		int playerCheckK = AvatarUtility.GetMainRoleCheckNum(roomid);
		// The quick amounts below are built from these values. playerCanallK + iCurPlayerRaise is
		// the largest total the player can reach, and the minimum raise is the lower bound.
		int playerMinAddRaiseK = AvatarUtility.GetPlayerMinRaiseNum(roomid);
		// limitM is the limited-raise cap: call amount plus pot-plus-call rounded to whole small
		// blinds, plus the current bet. With call 100, pot 300 and small 50 it is 100 + 400 +
		// iCurPlayerRaise.
		int limitM = playerCheckK + Mathf.RoundToInt((playerCheckK + allPotK) * 1f / small) * small + iCurPlayerRaise;
		
		// Buttons 4 and 5 are always read from TableStyleMgr. Buttons 1 to 3 are read further
		// down, and only when someone has raised.
		iCurFastBtn4Type = Singleton<TableStyleMgr>.Instance.iFastBtn4Type;
		iCurFastBtn4Value = Singleton<TableStyleMgr>.Instance.iFastBtn4Value;
		iCurFastBtn5Type = Singleton<TableStyleMgr>.Instance.iFastBtn5Type;
		iCurFastBtn5Value = Singleton<TableStyleMgr>.Instance.iFastBtn5Value;
		
		// A type of 1 or less leaves button 4 without a preset. The horizontal layout shows the
		// "not have" label and disables the button, while the vertical layout hides it entirely.
		if(iCurFastBtn4Type <= 1)
		{
			if(bH)
			{
				if(lbBtn4NotHave)
				{
					lbBtn4NotHave.gameObject.SetActive(true);
				}
				lbBtnAdd4.gameObject.SetActive(false);
				lbFast4.gameObject.SetActive(false);
				btn4.isEnabled = false;
			}
			else
			{
				btn4.gameObject.SetActive(false);
			}
		}
		else
		{
			if(isSomeOneAddRaise)
			{
				if(lbBtn4NotHave)
				{
					lbBtn4NotHave.gameObject.SetActive(false);
				}
				lbBtnAdd4.gameObject.SetActive(true);
				lbFast4.gameObject.SetActive(true);
				if(iCurFastBtn4Type != 9)
				{
					if(bH)
					{
						lbBtnAdd4.text = arStrFastBtnH[iCurFastBtn4Type - 1];
					}
					else
					{
						lbBtnAdd4.text = arStrFastBtnV[iCurFastBtn4Type - 1];
					}
					
					// Only types 1 to 8 index the arrays. Type 9 builds its caption from a custom
					// percentage, so a value of 60 gives a multiplier of 0.6.
					fValue4 = arRaiseValue[iCurFastBtn4Type - 1];
				}
				else
				{
					if(bH)
					{
						lbBtnAdd4.text = iCurFastBtn4Value + "%" + StringUtility.Localize(20000040,"底池");
					}
					else
					{
						lbBtnAdd4.text = iCurFastBtn4Value + "%\n" + StringUtility.Localize(20000040,"底池");
					}
					
					fValue4 = iCurFastBtn4Value * 1f/100;
				}
				
				// The amount is the minimum raise for -2, or the all-in total (remaining plus
				// posted) for -1. Otherwise it is the call plus the multiplier times pot plus
				// call, rounded to whole small blinds. With call 100, pot 300, multiplier 0.5 and
				// small 50, that is 100 + RoundToInt(200/50)*50 = 300.
				if(fValue4 == -2)
				{
					mValue4 = playerMinAddRaiseK;
				}
				else if(fValue4 == -1)
				{
					mValue4 = playerCanallK + iCurPlayerRaise;
				}
				else
				{
					mValue4 = playerCheckK + Mathf.RoundToInt((playerCheckK + allPotK) * fValue4 / small) * small;
				}
				
				if(isLimitRaise)
				{
					// Under limited raise, what is already posted is added, so the amount is
					// compared as a total with limitM.
					mValue4 += iCurPlayerRaise;
				} 
				if(lbFast4)
                {
                    lbFast4.text = StringUtility.ToCurrency(mValue4);
                }
				// The button is disabled when the amount is below the minimum raise or above what
				// the player can reach. A value of 350 with 300 remaining and 0 posted is greyed
				// out.
				if(mValue4 < playerMinAddRaiseK || mValue4 > playerCanallK+iCurPlayerRaise)
				{
					btn4.isEnabled = false;
					lbBtnAdd4.color = col;
					lbFast4.color = col;
				}
				if(isLimitRaise && mValue4 > limitM)
				{
					btn4.isEnabled = false;
					lbBtnAdd4.color = col;
					lbFast4.color = col;
				}
			}
			else
			{
				// Before anyone has raised, the horizontal layout still shows button 4's priced
				// amount but always disabled. The vertical layout hides the button; OnClickBtn4
				// returns early in this state anyway.
				if(bH)
				{
					if(lbBtn4NotHave)
					{
						lbBtn4NotHave.gameObject.SetActive(false);
					}
					lbBtnAdd4.gameObject.SetActive(true);
					lbFast4.gameObject.SetActive(true);
					if(iCurFastBtn4Type != 9)
					{
						lbBtnAdd4.text = arStrFastBtnH[iCurFastBtn4Type - 1];
						fValue4 = arRaiseValue[iCurFastBtn4Type - 1];
					}
					else
					{
						lbBtnAdd4.text = iCurFastBtn4Value + "%" + StringUtility.Localize(20000040,"底池");
						fValue4 = iCurFastBtn4Value * 1f/100;
					}
					if(fValue4 == -2)
					{
						mValue4 = playerMinAddRaiseK;
					}
					else if(fValue4 == -1)
					{
						mValue4 = playerCanallK + iCurPlayerRaise;
					}
					else
					{
						mValue4 = playerCheckK + Mathf.RoundToInt((playerCheckK + allPotK) * fValue4 / small) * small;
					}
					
					if(isLimitRaise)
					{
						mValue4 += iCurPlayerRaise;
					} 
					if(lbFast4)
					{
						lbFast4.text = StringUtility.ToCurrency(mValue4);
					}
					btn4.isEnabled = false;
					lbBtnAdd4.color = col;
					lbFast4.color = col;
				}
				else
				{
					btn4.gameObject.SetActive(false);
				}
			}
		}
		
		// Button 5 follows exactly the same rules as button 4, using its own type and value from
		// TableStyleMgr.
		if(iCurFastBtn5Type <= 1)
		{
			if(bH)
			{
				if(lbBtn5NotHave)
				{
					lbBtn5NotHave.gameObject.SetActive(true);
				}
				lbBtnAdd5.gameObject.SetActive(false);
				lbFast5.gameObject.SetActive(false);
				btn5.isEnabled = false;
			}
			else
			{
				btn5.gameObject.SetActive(false);
			}
		}
		else
		{
			if(isSomeOneAddRaise)
			{
				if(lbBtn5NotHave)
				{
					lbBtn5NotHave.gameObject.SetActive(false);
				}
				lbBtnAdd5.gameObject.SetActive(true);
				lbFast5.gameObject.SetActive(true);
				if(iCurFastBtn5Type != 9)
				{
					if(bH)
					{
						lbBtnAdd5.text = arStrFastBtnH[iCurFastBtn5Type - 1];
					}
					else
					{
						lbBtnAdd5.text = arStrFastBtnV[iCurFastBtn5Type - 1];
					}
					
					fValue5 = arRaiseValue[iCurFastBtn5Type - 1];
				}
				else
				{
					if(bH)
					{
						lbBtnAdd5.text = iCurFastBtn5Value + "%" + StringUtility.Localize(20000040,"底池");
					}
					else
					{
						lbBtnAdd5.text = iCurFastBtn5Value + "%\n" + StringUtility.Localize(20000040,"底池");
					}
					
					fValue5 = iCurFastBtn5Value * 1f/100;
				}
				
				if(fValue5 == -2)
				{
					mValue5 = playerMinAddRaiseK;
				}
				else if(fValue5 == -1)
				{
					mValue5 = playerCanallK + iCurPlayerRaise;
				}
				else
				{
					mValue5 = playerCheckK + Mathf.RoundToInt((playerCheckK + allPotK) * fValue5 / small) * small;
				}
				
				if(isLimitRaise)
				{
					mValue5 += iCurPlayerRaise;
				} 
				
				if(lbFast5)
                {
                    lbFast5.text = StringUtility.ToCurrency(mValue5);
                }
                
				if(mValue5 < playerMinAddRaiseK || mValue5 > playerCanallK+iCurPlayerRaise)
				{
					btn5.isEnabled = false;
					lbBtnAdd5.color = col;
					lbFast5.color = col;
				}
				if(isLimitRaise && mValue5 > limitM)
				{
					btn5.isEnabled = false;
					lbBtnAdd5.color = col;
					lbFast5.color = col;
				}
			}
			else
			{
				if(bH)
				{
					if(lbBtn5NotHave)
					{
						lbBtn5NotHave.gameObject.SetActive(false);
					}
					lbBtnAdd5.gameObject.SetActive(true);
					lbFast5.gameObject.SetActive(true);
					if(iCurFastBtn5Type != 9)
					{
						lbBtnAdd5.text = arStrFastBtnH[iCurFastBtn5Type - 1];
						fValue5 = arRaiseValue[iCurFastBtn5Type - 1];
					}
					else
					{
						lbBtnAdd5.text = iCurFastBtn5Value + "%" + StringUtility.Localize(20000040,"底池");
						fValue5 = iCurFastBtn5Value * 1f/100;
					}
					if(fValue5 == -2)
					{
						mValue5 = playerMinAddRaiseK;
					}
					else if(fValue5 == -1)
					{
						mValue5 = playerCanallK + iCurPlayerRaise;
					}
					else
					{
						mValue5 = playerCheckK + Mathf.RoundToInt((playerCheckK + allPotK) * fValue5 / small) * small;
					}
					
					if(isLimitRaise)
					{
						mValue5 += iCurPlayerRaise;
					} 
					if(lbFast5)
					{
						lbFast5.text = StringUtility.ToCurrency(mValue5);
					}
					btn5.isEnabled = false;
					lbBtnAdd5.color = col;
					lbFast5.color = col;
				}
				else
				{
					btn5.gameObject.SetActive(false);
				}
			}
		}
		
		// 快速加注按钮
		if(isSomeOneAddRaise)
		{
			// An unset type (-1) falls back to 1, 5 and 7 for buttons 1 to 3, which are half pot,
			// 2/3 pot and one pot in the type list on iCurFastBtn1Type. Other stored types are
			// used as read.
			iCurFastBtn1Type = Singleton<TableStyleMgr>.Instance.iFastBtn1Type;
			if(iCurFastBtn1Type == -1)
			{
				iCurFastBtn1Type = 1;
			}
			iCurFastBtn1Value = Singleton<TableStyleMgr>.Instance.iFastBtn1Value;
			iCurFastBtn2Type = Singleton<TableStyleMgr>.Instance.iFastBtn2Type;
			if(iCurFastBtn2Type == -1)
			{
				iCurFastBtn2Type = 5;
			}
			iCurFastBtn2Value = Singleton<TableStyleMgr>.Instance.iFastBtn2Value;
			iCurFastBtn3Type = Singleton<TableStyleMgr>.Instance.iFastBtn3Type;
			if(iCurFastBtn3Type == -1)
			{
				iCurFastBtn3Type = 7;
			}
			iCurFastBtn3Value = Singleton<TableStyleMgr>.Instance.iFastBtn3Value;
			
			if(bH)//横屏
			{
				// Each caption is set only if its label exists, but the multiplier is stored with
				// it. So a missing label keeps the previous multiplier for that button.
				if(lbBtnAdd1)
				{
					if(iCurFastBtn1Type != 9)
					{
						lbBtnAdd1.text = arStrFastBtnH[iCurFastBtn1Type - 1];
						fValue1 = arRaiseValue[iCurFastBtn1Type - 1];
					}
					else
					{
						lbBtnAdd1.text = iCurFastBtn1Value + "%" + StringUtility.Localize(20000040,"底池");
						fValue1 = iCurFastBtn1Value * 1f/100;
					}
				}
				if(lbBtnAdd2)
				{
					if(iCurFastBtn2Type != 9)
					{
						lbBtnAdd2.text = arStrFastBtnH[iCurFastBtn2Type - 1];
						fValue2 = arRaiseValue[iCurFastBtn2Type - 1];
					}
					else
					{
						lbBtnAdd2.text = iCurFastBtn2Value + "%" + StringUtility.Localize(20000040,"底池");
						fValue2 = iCurFastBtn2Value * 1f/100;
					}
				}
				if(lbBtnAdd3)
				{
					if(iCurFastBtn3Type != 9)
					{
						lbBtnAdd3.text = arStrFastBtnH[iCurFastBtn3Type - 1];
						fValue3 = arRaiseValue[iCurFastBtn3Type - 1];
					}
					else
					{
						lbBtnAdd3.text = iCurFastBtn3Value + "%" + StringUtility.Localize(20000040,"底池");
						fValue3 = iCurFastBtn3Value * 1f/100;
					}
				}
			}
			else
			{
				if(lbBtnAdd1)
				{
					if(iCurFastBtn1Type != 9)
					{
						lbBtnAdd1.text = arStrFastBtnV[iCurFastBtn1Type - 1];
						fValue1 = arRaiseValue[iCurFastBtn1Type - 1];
					}
					else
					{
						lbBtnAdd1.text = iCurFastBtn1Value + "%\n" + StringUtility.Localize(20000040,"底池");
						fValue1 = iCurFastBtn1Value * 1f/100;
					}
				}
				if(lbBtnAdd2)
				{
					if(iCurFastBtn2Type != 9)
					{
						lbBtnAdd2.text = arStrFastBtnV[iCurFastBtn2Type - 1];
						fValue2 = arRaiseValue[iCurFastBtn2Type - 1];
					}
					else
					{
						lbBtnAdd2.text = iCurFastBtn2Value + "%\n" + StringUtility.Localize(20000040,"底池");
						fValue2 = iCurFastBtn2Value * 1f/100;
					}
				}
				if(lbBtnAdd3)
				{
					if(iCurFastBtn3Type != 9)
					{
						lbBtnAdd3.text = arStrFastBtnV[iCurFastBtn3Type - 1];
						fValue3 = arRaiseValue[iCurFastBtn3Type - 1];
					}
					else
					{
						lbBtnAdd3.text = iCurFastBtn3Value + "%\n" + StringUtility.Localize(20000040,"底池");
						fValue3 = iCurFastBtn3Value * 1f/100;
					}
				}
			}
			
			// The field names follow the default types, but each holds whatever its button's type
			// yields, using the same formula as buttons 4 and 5. CountRasieNum later reads
			// myibeiPot as its limited-raise cap.
			if(fValue1 == -2)
			{
				mHalfPot = playerMinAddRaiseK;
			}
			else if(fValue1 == -1)
			{
				mHalfPot = playerCanallK + iCurPlayerRaise;
			}
			else
			{
				mHalfPot = playerCheckK + Mathf.RoundToInt((playerCheckK + allPotK) * fValue1 / small) * small;
			}
			
			if(fValue2 == -2)
			{
				m3fenzhi2pot = playerMinAddRaiseK;
			}
			else if(fValue2 == -1)
			{
				m3fenzhi2pot = playerCanallK + iCurPlayerRaise;
			}
			else
			{
				m3fenzhi2pot = playerCheckK + Mathf.RoundToInt((playerCheckK + allPotK) * fValue2 / small) * small;
			}
			
			if(fValue3 == -2)
			{
				myibeiPot = playerMinAddRaiseK;
			}
			else if(fValue3 == -1)
			{
				myibeiPot = playerCanallK + iCurPlayerRaise;
			}
			else
			{
				myibeiPot = playerCheckK + Mathf.RoundToInt((playerCheckK + allPotK) * fValue3 / small) * small;
			}
			
			// Under limited raise the posted amount is added, so all three are totals. They are
			// then checked against the same bounds and the limitM cap as buttons 4 and 5.
			if(isLimitRaise)
			{
				mHalfPot += iCurPlayerRaise;
				m3fenzhi2pot += iCurPlayerRaise;
				myibeiPot += iCurPlayerRaise;
			}
			lbFast1.text = StringUtility.ToCurrency(mHalfPot);
			lbFast2.text = StringUtility.ToCurrency(m3fenzhi2pot);
			lbFast3.text = StringUtility.ToCurrency(myibeiPot);
			if(mHalfPot < playerMinAddRaiseK || mHalfPot  > playerCanallK + iCurPlayerRaise)
			{
				btn1.isEnabled = false;
				lbBtnAdd1.color = col;
				lbFast1.color = col;
			}
			if(m3fenzhi2pot < playerMinAddRaiseK || m3fenzhi2pot  > playerCanallK + iCurPlayerRaise)
			{
				btn2.isEnabled = false;
				lbBtnAdd2.color = col;
				lbFast2.color = col;
			}
			if(myibeiPot < playerMinAddRaiseK || myibeiPot > playerCanallK + iCurPlayerRaise)
			{
				btn3.isEnabled = false;
				lbBtnAdd3.color = col;
				lbFast3.color = col;
			}
			
			if(isLimitRaise)
			{
				if(mHalfPot > limitM)
				{
					btn1.isEnabled = false;
					lbBtnAdd1.color = col;
					lbFast1.color = col;
				}
				if(m3fenzhi2pot > limitM)
				{
					btn2.isEnabled = false;
					lbBtnAdd2.color = col;
					lbFast2.color = col;
				}
				if(myibeiPot > limitM)
				{
					btn3.isEnabled = false;
					lbBtnAdd3.color = col;
					lbFast3.color = col;
				}
			}
		}
		else
		{
			// With no raise yet, the buttons offer fixed 2, 3 and 4 big blinds. Only the upper
			// bound is checked, so with a big blind of 100 and 250 reachable, only the first stays
			// enabled.
			string bigBlindText = StringUtility.Localize(20000042,"倍\n大盲");
			if(bH)
			{
				bigBlindText = StringUtility.Localize(20000333,"倍大盲");
			}
			lbBtnAdd1.text = "2" + bigBlindText;
			lbBtnAdd2.text = "3" + bigBlindText;
			lbBtnAdd3.text = "4" + bigBlindText;
			
			int bigBlindNum = Singleton<RoomMgr>.Instance.GetRoomBigBlind();
			lbFast1.text = (bigBlindNum * 2).ToString();
			lbFast2.text = (bigBlindNum * 3).ToString();
			lbFast3.text = (bigBlindNum * 4).ToString();
			
			if(bigBlindNum * 2 > playerCanallK + iCurPlayerRaise)
			{
				btn1.isEnabled = false;
				lbBtnAdd1.color = col;
				lbFast1.color = col;
			}
			if(bigBlindNum * 3 > playerCanallK + iCurPlayerRaise)
			{
				btn2.isEnabled = false;
				lbBtnAdd2.color = col;
				lbFast2.color = col;
			}
			if(bigBlindNum * 4 > playerCanallK + iCurPlayerRaise)
			{
				btn3.isEnabled = false;
				lbBtnAdd3.color = col;
				lbFast3.color = col;
			}
		}
	}
	
	
	// 点击看牌或让牌按钮
	public void OnClickBtnCheckOrCheck()
	{
		// The flags set by ShowCtrlGroup pick the operation, with check first, then all-in, then
		// call. mCallNum already holds 0, all remaining chips, or the call amount to match.
		GameProtocol.OperType st = GameProtocol.OperType.Oper_CALL;
		if(isCheck)
		{
			st = GameProtocol.OperType.Oper_CHECK;
		}
		else if(isAllIn)
		{
			st = GameProtocol.OperType.Oper_ALLIN;
		}
		SendMessage(st, mCallNum);
	}

	// 弃牌按钮
	public void OnClickFold()
	{
		// A zero call amount means checking is free, so folding asks for confirmation first. The
		// message box is given this gameObject and the name "OnFold" as its reply target.
		if(mCallNum == 0)
		{
			//如果下注数为0, 说明可以看牌了。 再次询问玩家是否弃牌。 
			//放在这边弹框询问, 如果将跟注按钮置为灰色， 会导致右键失去弃牌滴功能。
			UIMessageBox.ShowMessage(string.Empty, StringUtility.Localize(20000211,"当前可以看牌，您确定要弃牌？"),
			    base.gameObject, "OnFold");
		}
		else
		{
			SendMessage(GameProtocol.OperType.Oper_FOLD, 0);
		}
	}
	/// <summary>
	/// 弃牌的时候询问玩家是否看
	/// </summary>
	public void OnFold(UIMessageBox.Message msg)
	{
		// The fold is sent only when the player confirms with OK; any other result does nothing.
		if(msg.result == UIMessageBox.eResult.ok)
		{
			SendMessage(GameProtocol.OperType.Oper_FOLD, 0);
		}
	}

	// 点击"加注"按钮
	public virtual void OnClickBtnRaise()
	{
		// When ShowCtrlGroup turned the raise button into all-in, clicking sends all remaining
		// chips at once without opening the panel.
		if(isBtnAddIsAllIn)
		{
			SendMessage(GameProtocol.OperType.Oper_ALLIN, AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid));
			return;
		}
		goAddGold.SetActive(true);
		// Order matters here. UpdateSliderCount sets mMinAddRaiseNum and moves the slider to 0, so
		// CountRasieNum then yields the minimum raise and the label shows it.
		UpdateSliderCount();
		CountRasieNum(sdSelectRaiseNum.value);
		UpdateRaiseNumLabel();
	}

	// 加注数值改变
	public void OnAddRaiseValueChange()
	{
		float value = sdSelectRaiseNum.value;
		CountRasieNum(value);
		UpdateRaiseNumLabel();
		
		// Reaching the all-in total plays "r_allin" on every change. Other moves play "r_set" at
		// most once per 3,000,000 ticks, which is 0.3 seconds.
		if(mAddRaiseNum >= AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid) + AvatarUtility.GetCurrentAddRaiseNum(Singleton<RoomMgr>.Instance.CurrentRoomid))
		{
			s_nLastPlaySound = DateTime.Now.Ticks;
			PubAudioPlayer.SoundPlay("r_allin", PubAudioPlayer.ePubAudioType.pub);
		}
		else if (DateTime.Now.Ticks > s_nLastPlaySound + 3000000)
		{
			s_nLastPlaySound = DateTime.Now.Ticks;
			PubAudioPlayer.SoundPlay("r_set", PubAudioPlayer.ePubAudioType.pub); 
		}
	}

	// 点击确认加注
	public void OnClickSureAddRaise()
	{
		int CurrentAddRaiseNum = AvatarUtility.GetCurrentAddRaiseNum(Singleton<RoomMgr>.Instance.CurrentRoomid);
		// mAddRaiseNum is a target total, so only the difference is sent. With 100 posted and a
		// target of 400, a raise of 300 goes out; it goes as all-in once the target reaches
		// remaining chips plus posted.
		if(mAddRaiseNum >= AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid) + CurrentAddRaiseNum)
		{
			SendMessage(GameProtocol.OperType.Oper_ALLIN, mAddRaiseNum - CurrentAddRaiseNum);
			return;
		}
		SendMessage(GameProtocol.OperType.Oper_RAISE, mAddRaiseNum - CurrentAddRaiseNum);
	}

	// 快捷加注按钮
	public void OnClickBtn1()
	{
		// The amount shown is written to the raise label before sending, in the same way for
		// buttons 1 to 5.
		if(!isSomeOneAddRaise)
		{
			mAddRaiseNum = 2 * Singleton<RoomMgr>.Instance.GetRoomBigBlind();
		}
		else
		{
			mAddRaiseNum = mHalfPot;
		}

		lbAddRaiseNum.text = StringUtility.ToCurrency(mAddRaiseNum);
		OnClickSureAddRaise();
	}
	public void OnClickBtn2()
	{
		if(!isSomeOneAddRaise)
		{
			mAddRaiseNum = 3 * Singleton<RoomMgr>.Instance.GetRoomBigBlind();
		}
		else
		{
			mAddRaiseNum = m3fenzhi2pot;
		}
		lbAddRaiseNum.text = StringUtility.ToCurrency(mAddRaiseNum);
		OnClickSureAddRaise();
	}
	public void OnClickBtn3()
	{
		if(!isSomeOneAddRaise)
		{
			mAddRaiseNum = 4 * Singleton<RoomMgr>.Instance.GetRoomBigBlind();
		}
		else
		{
			mAddRaiseNum = myibeiPot;
		}
		lbAddRaiseNum.text = StringUtility.ToCurrency(mAddRaiseNum);
		OnClickSureAddRaise();
	}
	public void OnClickBtn4()
	{

		// Buttons 4 and 5 have no big-blind fallback, so they do nothing until someone has raised.
		if(!isSomeOneAddRaise) return;
		
		mAddRaiseNum = mValue4;
		lbAddRaiseNum.text = StringUtility.ToCurrency(mAddRaiseNum);
		OnClickSureAddRaise();
	}
	public void OnClickBtn5()
	{

		if(!isSomeOneAddRaise) return;
		
		mAddRaiseNum = mValue5;
		lbAddRaiseNum.text = StringUtility.ToCurrency(mAddRaiseNum);
		OnClickSureAddRaise();
	}

	// 点击关闭加注界面
	public void OnCloseAddGold()
	{
		goAddGold.SetActive(false);
	}

	// 预操作看牌或弃牌
	public void OnCheckBtn()
	{
		// The first ticked toggle wins, in order look, call, any. The call and any choices also
		// store CurrentCheckNum, which ShowCheckGroup compares later to decide whether a call
		// choice is still valid.
		if(tgAduoLook.value)
		{
			Singleton<RoomMgr>.Instance.m_OperIdx = 1;
			Singleton<RoomMgr>.Instance.m_OperType = Oper1;
			Singleton<RoomMgr>.Instance.m_AudoAddNum = 0;
		}
		else if(tgAduoCheckSome.value)
		{
			Singleton<RoomMgr>.Instance.m_OperIdx = 2;
			Singleton<RoomMgr>.Instance.m_OperType = Oper2;
			Singleton<RoomMgr>.Instance.m_AudoAddNum = CurrentCheckNum;
		}
		else if(tgAduoCheckAny.value)
		{
			Singleton<RoomMgr>.Instance.m_OperIdx = 3;
			Singleton<RoomMgr>.Instance.m_OperType = Oper3;
			Singleton<RoomMgr>.Instance.m_AudoAddNum = CurrentCheckNum;
		}
		else 
		{
			Singleton<RoomMgr>.Instance.m_OperIdx = 0;
			Singleton<RoomMgr>.Instance.m_OperType = CfgDef.AduoOper.NONE;
			Singleton<RoomMgr>.Instance.m_AudoAddNum = 0;
		}
	}

	// 设置加注滑动条滑动的数量
	public void UpdateSliderCount()
	{
		// The minimum raise computed here is reused by CountRasieNum, which clamps and bottoms the
		// slider with it.
		mMinAddRaiseNum = AvatarUtility.GetPlayerMinRaiseNum(Singleton<RoomMgr>.Instance.CurrentRoomid);
        int small = Singleton<RoomMgr>.Instance.GetSmallBlind();
		int iCurPlayerRaise = AvatarUtility.GetCurrentAddRaiseNum(Singleton<RoomMgr>.Instance.CurrentRoomid);
		
		// restMoney is the range the slider covers above the minimum raise: chips minus minimum
		// raise plus what is already posted.
		int restMoney = Singleton<RoomMgr>.Instance.mMainRoleInfoInRoom.jetton - mMinAddRaiseNum + iCurPlayerRaise;
		mTotalAddRaiseNum = Singleton<RoomMgr>.Instance.mMainRoleInfoInRoom.jetton;
		// This counts the slider positions in small-blind steps, both ends included. restMoney 500
		// with small 50 gives 11, and 520 gives ceil(10.4) = 11.
		int n = restMoney %small;
		if(n == 0)
		{
			n = restMoney /small + 1;
		}
		else
		{
			n = (int)Math.Ceiling((double)restMoney / small);
		}
		
		// A single position is raised to two, so the slider can always move.
		if(n == 1)
		{
			n++;
		}
		// The count is capped at 401 positions, i.e. 400 intervals over restMoney.
		if(n > 401)
        {
            n = 401;
            tempstep = restMoney * 1f / 400;
        }
        else
        {
            tempstep = 0;
        }
		
		sdSelectRaiseNum.numberOfSteps = n;
		// The slider is reset to its left end, where CountRasieNum returns the minimum raise.
		sdSelectRaiseNum.value = 0;
	}

	// 加注滑动条改变计算钱数
	public void CountRasieNum(float val, bool bScreenV = false)
	{
		#region    重新计算筹码
		int small = Singleton<RoomMgr>.Instance.GetSmallBlind();
		int iCurPlayerRaise = AvatarUtility.GetCurrentAddRaiseNum(Singleton<RoomMgr>.Instance.CurrentRoomid);
		int playerCanallK = AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid);
		// iOnePot here holds myibeiPot, the third quick-button amount, and under limited raise it
		// caps the slider top when it does not exceed remaining chips plus the current bet.
		int iOnePot = myibeiPot;
		
		// The slider top is the all-in total, or under limited raise the myibeiPot amount when
		// that is not above it. InitFastBtnsInfo must have set myibeiPot before this runs.
		int limitK = playerCanallK + iCurPlayerRaise;
		if(isLimitRaise && iOnePot <= limitK)
		{
			limitK = iOnePot;
		}
		
		int mink = mMinAddRaiseNum;
        // This is the number of small-blind steps from the minimum raise to the top, rounded up. A
        // top of 1000, a minimum of 200 and small 50 give 16.
        int totalStep = (limitK - mink) / small;
        if ((limitK - mink) % small > 0)
            totalStep++;
        
        int nSliderRealMaxNum;
        int i;
        // This finds the highest bucket whose start lies below totalStep; 16 steps fall in bucket
        // 1, which starts at 10.
        for (i = SCALE_TIMES.Length - 1; i >= 0; --i)
        {
            if (totalStep > SCALE_START_NUM[i])
            {
                break;
            }
        }
        if (i < 0)
            i = 0;
        nSliderRealMaxNum = SCALE_TIMES[i];
        int nAdd = (totalStep - SCALE_START_NUM[i]) / nSliderRealMaxNum;
        int remainder = 0;
        
        // nAdd can exceed 10 only in the last bucket, because every earlier one ends where the
        // next starts. There the per-notch step is widened to ceil(rest / 10), so the last bucket
        // keeps at most 10 notches.
        if (nAdd > 10)
        {
            nSliderRealMaxNum = (totalStep - SCALE_START_NUM[i]) / 10;
            if ((totalStep - SCALE_START_NUM[i]) % 10 != 0)
                nSliderRealMaxNum++;
            nAdd = (totalStep - SCALE_START_NUM[i]) / nSliderRealMaxNum;
        }
        else
        {
            remainder = (totalStep - SCALE_START_NUM[i]) % nSliderRealMaxNum;
        }
        
        // Every full bucket before i contributes 10 notches, so totalNotch is the total notch count. For
        // 13 steps it is 1*10 + 1 = 11, then 12 once the remainder adds a notch.
        int totalNotch = i*10 + nAdd;
        // In vertical-screen mode an extra bottom notch maps to 0, and changeNum is shifted down
        // by one for the rest.
        if(bScreenV)
        {
            totalNotch++;
        }
        
        if (remainder > 0)
        {
            totalNotch += 1;
        }
		
		// The slider position is scaled by the bucket count: totalNotch 25 at val 0.5 gives changeNum
		// 12, which is bucket 1 (step 2), offset 2, so 10 + 2*2 = 14 small-blind steps above the
		// minimum.
		int changeNum = (int)(totalNotch * val);
        // The two ends are exact: the bottom gives the minimum (or 0 in vertical mode) and the top
        // gives limitK without rounding.
        if (changeNum <= 0)
        {
            if(bScreenV) mAddRaiseNum = 0;
            else mAddRaiseNum = mink;
        }
        else if (changeNum >= totalNotch)
        {
            mAddRaiseNum = limitK;
        }
        else
        {
            if(bScreenV) changeNum--;
            
            int div_num = changeNum / 10;
            int start = SCALE_START_NUM[div_num];
            int remin = changeNum % 10 * SCALE_TIMES[div_num];
            // In the last bucket, the widened step from above replaces SCALE_TIMES.
            if (div_num >= 6)
            {
                remin = changeNum % 10 * nSliderRealMaxNum;
            }
			
            mAddRaiseNum = mink + (start + remin) * small;
			
			// Middle values are rounded down to two leading digits: 23456 becomes 20000 + 3000 =
			// 23000, and 2345 becomes 2000 + 300 = 2300.
			int lastnum = mAddRaiseNum;
			int lastnumT = lastnum;
			if (lastnum > 10000)
			{
				lastnum = mAddRaiseNum / 10000 * 10000;
				lastnumT = (mAddRaiseNum - lastnum) / 1000 * 1000;
				mAddRaiseNum = lastnum + lastnumT;
			}
			else if (lastnum > 1000)
			{
				lastnum = mAddRaiseNum / 1000 * 1000;
				lastnumT = (mAddRaiseNum - lastnum) / 100 * 100;
				mAddRaiseNum = lastnum + lastnumT;
			}
			
			// Rounding down can drop below the minimum raise, so the result is raised back to it.
			if(mAddRaiseNum < mMinAddRaiseNum)
			{
				mAddRaiseNum = mMinAddRaiseNum;
			}
        }
		#endregion
	} 

	// 更新加注值Label
	public virtual void UpdateRaiseNumLabel()
	{
		int CurrentAddRaiseNum = AvatarUtility.GetCurrentAddRaiseNum(Singleton<RoomMgr>.Instance.CurrentRoomid);
		lbAddRaiseNum.text = StringUtility.ToCurrency(mAddRaiseNum);
		// The caption and button art switch to all-in once the target reaches remaining chips plus
		// posted, the same test OnClickSureAddRaise uses to send all-in.
		if(mAddRaiseNum >= AvatarUtility.GetPlayerRemainingChips(Singleton<RoomMgr>.Instance.CurrentRoomid) + CurrentAddRaiseNum)
		{
			lbAddTo.text = StringUtility.Localize(20000028,"All-in");
			spAddTo.spriteName = "ui_game_button_b";
		}
		else
		{
			lbAddTo.text = StringUtility.Localize(10000060,"加注到");
			spAddTo.spriteName = "ui_game_button_d";
		}
	}
	/// <summary>
	/// 发送下注消息
	/// </summary>
	/// <param name="mOper">M oper.</param>
	/// <param name="Num">Number.</param>
	protected void SendMessage(OperType mOper, int Num)
	{
		// Builds the operation request and shows the localized waiting overlay before sending it
		// for the current room. Calls with an OperType and an int resolve to this method, not to
		// Unity's string-based SendMessage.
		OperGame_Req req = new OperGame_Req();
		req.type = mOper;
		req.num = Num;
		UIWaitBlock.ShowUI(StringUtility.Localize(20000037,"同步操作中..."), 8.0f, true, false, true);
		NetUtility.Send<OperGame_Req>(req, Singleton<RoomMgr>.Instance.CurrentRoomid);
	}
	
	public void ChangeQuickBtnInfo(bool bH)
	{
		// This is for a layout change: it rebuilds button captions and amounts for the new
		// orientation, and only when ShowCtrlGroup last left them visible.
		if(!bShowQuickBtns) return;
		
		InitFastBtnsInfo(bH);
	}
}
