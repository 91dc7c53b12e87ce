/*
 * Handles room events for the card table UI. Owner operations, seat changes, blacklist updates,
 * time extensions, revealed hands and the end of a hand each arrive as callbacks. They update seat
 * items after mapping each server position to a client slot through
 * RoomMgr.GetClientPosIdxByServerPosIdx, using arrPlayerItem[0]'s index as the reference. The
 * buy-in flow starts at ShowAddBet, which either sends a sit-down request or opens the buy panel.
 * ShowAddBetInfo then resets the slider, and OnBuyBetChange recomputes the amount, the fee and the
 * warnings whenever the slider or the player's gold changes.
 */
using UnityEngine;
using System.Collections.Generic;
using GameProtocol;

public partial class UIGame : UIForm, FriendMgr.Listener, PlayerMain.Listener, RoomMgr.Listener
{
    //房主操作
    public void OnCreaterOption(OperTypeByHouseOwner mOper, bool isCreater)
    {
        // Room info and lock state are refreshed for every operation, before the per-operation UI
        // changes.
        RushRoomInfo();
        RushRoomLockStatus();
        switch (mOper)
        {
            case OperTypeByHouseOwner.START:
                HUDInfo.ShowErrorMsg(StringUtility.Localize(20000046, "游戏开始，祝你好运。"));
                btnBegin.gameObject.SetActive(false);
                spBtnBegin.gameObject.SetActive(false);
                lbBasePot.text = string.Empty;
                // Stops the pending TipsNotStart reminder once the game has started.
                CancelInvoke("TipsNotStart");
                break;
            case OperTypeByHouseOwner.PAUSE:
                // Pausing hides the community cards and side pots and leaves only spBtnBegin
                // visible, carrying the pause text.
                mCommunityPockers.gameObject.SetActive(false);
                mPotItem.gameObject.SetActive(false);
                btnBegin.gameObject.SetActive(false);
                spBtnBegin.gameObject.SetActive(true);
                lbBtnBegin.text = StringUtility.Localize(10000153, "房主已暂停发牌");
                break;
            case OperTypeByHouseOwner.RESUME:
                // Only players who are not the owner get this notice. The chat and lock cases
                // below use the same check.
                if (!AvatarUtility.MainRoleIsCreater())
                {
                    HUDInfo.ShowErrorMsg(StringUtility.Localize(20000048, "房主已经重新开始发牌"));
                }
                btnBegin.gameObject.SetActive(false);
                spBtnBegin.gameObject.SetActive(false);
                break;
            case OperTypeByHouseOwner.DISMISS:
                // The dismissal notice is skipped when either isCreater or MainRoleIsCreater is
                // true, but the UI closes for everyone.
                if (!isCreater && !AvatarUtility.MainRoleIsCreater())
                {
                    HUDInfo.ShowErrorMsg(StringUtility.Localize(20000049, "房主已经解散牌局"));
                }
                OnCloseUi();
                break;
            case OperTypeByHouseOwner.BAN_CHAT:
                if (!AvatarUtility.MainRoleIsCreater())
                {
                    HUDInfo.ShowErrorMsg(StringUtility.Localize(20000102, "房主已禁止聊天"));
                }
                RushBtnSoundStatus();
                break;
            case OperTypeByHouseOwner.ALLOW_CHAT:
                if (!AvatarUtility.MainRoleIsCreater())
                {
                    HUDInfo.ShowErrorMsg(StringUtility.Localize(20000103, "房主已恢复聊天"));
                }
                RushBtnSoundStatus();
                break;
            // The lock cases only show a notice, because RushRoomLockStatus at the top has already
            // refreshed the lock state.
            case OperTypeByHouseOwner.LOCK_ROOM:
                if (!AvatarUtility.MainRoleIsCreater())
                {
                    HUDInfo.ShowErrorMsg(StringUtility.Localize(20000113, "房主已经锁定房间"));
                }
                break;
            case OperTypeByHouseOwner.UNLOCK_ROOM:
                if (!AvatarUtility.MainRoleIsCreater())
                {
                    HUDInfo.ShowErrorMsg(StringUtility.Localize(20000114, "房主已经关闭房间锁定"));
                }
                break;
            default:
                break;
        }
    }

    public void OnOtherPlayerEnterGame()
    {
        // The record view is refreshed only while it is open.
        if (mRecordView && mRecordView.isOpen)
        {
            mRecordView.UpdateRecordViewInfo();
        }
    }

    //刷新公共牌和边池
    public void OnInitPotInfo(PotInfo mPotInfo, bool bShowRubItem = false)
    {
        // Community cards are hidden first so that stale cards never remain when the new info has
        // fewer cards or none.
        mCommunityPockers.HideAllPokers();
        if (mPotInfo == null)
        {
            mPotItem.gameObject.SetActive(false);
            return;
        }

        // With fewer than three cards, for example 0 or 2, the community row stays hidden.
        if (mPotInfo.card == null || mPotInfo.card.Count < 3)
        {
            mCommunityPockers.gameObject.SetActive(false);
        }
        else
        {
            mCommunityPockers.gameObject.SetActive(true);
            mCommunityPockers.InitInfo(mPotInfo.card, bShowRubItem);
        }

        // The side-pot item appears only when there are at least two pots. A single pot (Count 1)
        // keeps it hidden.
        if (mPotInfo.pot == null || mPotInfo.pot.Count <= 1)
        {
            mPotItem.gameObject.SetActive(false);
        }
        else
        {
            mPotItem.gameObject.SetActive(true);
            mPotItem.UpdateInfo(mPotInfo.pot);
        }
    }

    public void OnRoleOper(OptionType mtype, bool isMainRole, int mOperRoleid, int mPosID, bool isNote)
    {
        if (mtype == OptionType.LEAVE_ROOM || mtype == OptionType.STAND_UP)
        {
            // Before seat handling, the other player's info popup is closed if it shows the seat
            // being vacated. An mPosID of -1 skips this check.
            if (!isMainRole && mPosID != -1 && mOtherRoleInfo.gameObject.activeInHierarchy
                && mOtherRoleInfo.mposinfo != null && mOtherRoleInfo.mposinfo.posid == mPosID)
            {
                OnCloseOtherRoleInfo();
            }
        }

        int clientIdx;
        switch (mtype)
        {
            case OptionType.LEAVE_ROOM:
                if (isMainRole)
                {
                    OnCloseUi();
                }
                else if (mPosID != -1)
                {
                    // Converts the server seat ID to a client slot index, with arrPlayerItem[0]'s
                    // index as the reference.
                    clientIdx = Singleton<RoomMgr>.Instance.GetClientPosIdxByServerPosIdx(arrPlayerItem[0].mPlayerInfo.mIdx, mPosID);
                    // Resets the slot to an empty state and restores its head tint to white.
                    arrPlayerItem[clientIdx].InitCommpentState(mPosID, null, true);
                    UpdateStraddleInfo();
                    arrPlayerItem[clientIdx].mPlayerInfo.spPlayerHead.color = Color.white;
                }
                else if (mRecordView && mRecordView.isOpen)
                {
                    // A role leaving with no seat (mPosID -1) only affects an open record view.
                    mRecordView.UpdateRecordViewInfo();
                }
                break;
            case OptionType.KEEP_SEAT:
                if (isMainRole)
                {
                    mMainRoleItem.ShowSitDownBtn();
                    // Straddle info is recomputed after every seat change in this switch.
                    UpdateStraddleInfo();
                }
                else if (mPosID != -1)
                {
                    clientIdx = Singleton<RoomMgr>.Instance.GetClientPosIdxByServerPosIdx(arrPlayerItem[0].mPlayerInfo.mIdx, mPosID);
                    arrPlayerItem[clientIdx].ShowSitDownBtn();
                    UpdateStraddleInfo();
                }
                break;
            case OptionType.STAND_UP:
                if (isMainRole)
                {
                    // When isNote is set, the stand-up is reported with the banned-from-seat
                    // message.
                    if (isNote)
                    {
                        HUDInfo.ShowErrorMsg(StringUtility.Localize(20000106, "您已经被房主禁止入座"));
                    }
                    // Hides the main role's item, cancels its pending ShowRaiseInfo invoke and
                    // raise panel, and resets slot 0 for mPosID.
                    mMainRoleItem.gameObject.SetActive(false);
                    CancelInvoke("ShowRaiseInfo");
                    arrPlayerItem[0].RushZreoState(mPosID);
                    goExpression.SetActive(false);
                    HiedeRaiseInfo();
                    UpdateStraddleInfo();
                    mMainRoleItem.mPlayerInfo.spPlayerHead.color = Color.white;
                }
                else if (mPosID != -1)
                {
                    clientIdx = Singleton<RoomMgr>.Instance.GetClientPosIdxByServerPosIdx(arrPlayerItem[0].mPlayerInfo.mIdx, mPosID);
                    arrPlayerItem[clientIdx].InitCommpentState(mPosID, null, true);
                    UpdateStraddleInfo();
                    arrPlayerItem[clientIdx].mPlayerInfo.spPlayerHead.color = Color.white;
                }
                break;
            case OptionType.CANCEL_KEEP_SEAT:
                if (isMainRole)
                {
                    // Cancelling a kept seat hides the keep-seat info on the matching item.
                    mMainRoleItem.HideKeepPosinfo();
                    UpdateStraddleInfo();
                }
                else if (mPosID != -1)
                {
                    clientIdx = Singleton<RoomMgr>.Instance.GetClientPosIdxByServerPosIdx(arrPlayerItem[0].mPlayerInfo.mIdx, mPosID);
                    arrPlayerItem[clientIdx].HideKeepPosinfo();
                    UpdateStraddleInfo();
                }
                break;
            default:
                break;
        }
    }

    //黑名单变化
    public void OnRushBlackList(int itype, RoleInfoInRoom mrole, bool isNote)
    {
        // Events flagged isNote are ignored entirely: there is no notice and no refresh.
        if (isNote)
        {
            return;
        }

        HUDInfo.ShowErrorMsg(StringUtility.Localize(20000104, "操作成功"));
        // The blacklist is refreshed only while the room info panel is open on its blacklist view.
        if (mRoomInfoItem && mRoomInfoItem.isOpened && mRoomInfoItem.isOpenBlackList)
        {
            mRoomInfoItem.RushBlackList();
        }
        if (mOtherRoleInfo && mOtherRoleInfo.gameObject.activeInHierarchy)
        {
            // An itype of 1 closes the open profile popup. Any other itype gives the popup the new
            // role data and re-evaluates its buttons against that role's seat.
            if (itype == 1)
            {
                OnCloseOtherRoleInfo();
            }
            else if (mrole != null)
            {
                mOtherRoleInfo.mroleinfoinroom = mrole;
                PosInfo posInfo = Singleton<RoomMgr>.Instance.GetPosInfoByPosID(mrole.position, -1);
                mOtherRoleInfo.RushBtnsStatus(posInfo);
            }
        }
        UpdateStraddleInfo();
    }

    //延时操作
    public void OnAddTimesOper(int iTimes, int iTomeOut, int posid)
    {
        if (posid == -1)
        {
            // A posid of -1 targets the main role: the label receives iTimes, and the timer
            // updates only when slot 0 is the one currently acting.
            UpDateAddTimeLable(iTimes);
            if (mCurrentOperPosIDX == 0)
            {
                // Remaining time is the timeout minus the current server time minus 3. For
                // example, a timeout of 1030 at server time 1000 gives 27.
                mMainRoleItem.mPlayerInfo.UpdateTimes(iTomeOut - Singleton<ServerTime>.Instance.CurServerTime - 3);
            }
        }
        else
        {
            int clientIdx = Singleton<RoomMgr>.Instance.GetClientPosIdxByServerPosIdx(arrPlayerItem[0].mPlayerInfo.mIdx, posid);
            // Another seat updates its timer only if it is the seat currently acting.
            if (clientIdx == mCurrentOperPosIDX)
            {
                arrPlayerItem[clientIdx].mPlayerInfo.UpdateTimes(iTomeOut - Singleton<ServerTime>.Instance.CurServerTime - 3);
            }
        }
        // The delay sound plays in both branches.
        PubAudioPlayer.SoundPlay("delay", PubAudioPlayer.ePubAudioType.pub);
    }

    //亮牌/取消亮牌，牌上移或下移10
    public void OnShowPokerRes(int iWhich, bool isshow)
    {
        // Only a seated main role's cards can be toggled.
        if (mMainRoleItem == null || !mMainRoleItem.gameObject.activeInHierarchy)
        {
            return;
        }

        var pocker = mMainRoleItem.mPlayerPocker;
        // Any game type other than TEXAS uses the four-card layout. Cards 3 and 4 exist only
        // there, so they are ignored in Texas. Any iWhich outside 1 to 4 does nothing.
        bool isTexas = mRoomOption.game_type == GameType.TEXAS;
        switch (iWhich)
        {
            case 1:
                if (isTexas)
                    mMainRoleItem.isShowPoker1 = MovePokerShow(pocker.spPoker1, pocker.spEye1, mMainRoleItem.isShowPoker1, isshow);
                else
                    mMainRoleItem.isShowOmhaPoler1 = MovePokerShow(pocker.spOmahaPoker1, pocker.spOmahaEye1, mMainRoleItem.isShowOmhaPoler1, isshow);
                break;
            case 2:
                if (isTexas)
                    mMainRoleItem.isShowPoker2 = MovePokerShow(pocker.spPoker2, pocker.spEye2, mMainRoleItem.isShowPoker2, isshow);
                else
                    mMainRoleItem.isShowOmhaPoler2 = MovePokerShow(pocker.spOmahaPoker2, pocker.spOmahaEye2, mMainRoleItem.isShowOmhaPoler2, isshow);
                break;
            case 3:
                if (!isTexas)
                    mMainRoleItem.isShowOmhaPoler3 = MovePokerShow(pocker.spOmahaPoker3, pocker.spOmahaEye3, mMainRoleItem.isShowOmhaPoler3, isshow);
                break;
            case 4:
                if (!isTexas)
                    mMainRoleItem.isShowOmhaPoler4 = MovePokerShow(pocker.spOmahaPoker4, pocker.spOmahaEye4, mMainRoleItem.isShowOmhaPoler4, isshow);
                break;
        }
    }

    private bool MovePokerShow(Component poker, Component eye, bool isShown, bool show)
    {
        // Repeating the current state returns early, so a card is never moved twice in the same
        // direction.
        if (isShown == show)
        {
            return isShown;
        }
        Vector3 pos = poker.transform.localPosition;
        // Showing raises the card by 10 local units and hiding lowers it by 10; for example, y 0
        // becomes 10 and then 0 again. The eye icon follows the show flag.
        poker.transform.localPosition = new Vector3(pos.x, pos.y + (show ? 10f : -10f), pos.z);
        eye.gameObject.SetActive(show);
        return show;
    }

    //其他玩家亮手牌
    public void OnOtherRoleShowHand(int ipos, int ihand1, int ihand2, int ihand3, int ihand4, int iMsgTime)
    {
        // isShowAnimtion applied to the message time decides whether the reveals animate.
        bool isShowAni = StringUtility.isShowAnimtion(iMsgTime);
        int clientIdx = Singleton<RoomMgr>.Instance.GetClientPosIdxByServerPosIdx(arrPlayerItem[0].mPlayerInfo.mIdx, ipos);
        PubAudioPlayer.SoundPlay("showcard", PubAudioPlayer.ePubAudioType.pub);

        // A hand value above 0 maps to -1 and anything else maps to -2 for the pocker setters. For
        // example, ihand1 12 gives -1 and ihand3 0 gives -2.
        int show1 = ihand1 > 0 ? -1 : -2;
        int show2 = ihand2 > 0 ? -1 : -2;
        int show3 = ihand3 > 0 ? -1 : -2;
        int show4 = ihand4 > 0 ? -1 : -2;

        // The main-role path runs only when the seat maps to slot 0 and the main role is seated.
        // Otherwise slot clientIdx is updated.
        if (clientIdx == 0 && Singleton<RoomMgr>.Instance.PlayerMainIsSitDown() != -1)
        {
            if (mRoomOption.game_type == GameType.TEXAS)
            {
                mMainRoleItem.ShowPokerSuccess(show1, show2);
                mMainRoleItem.mPlayerInfo.ShowHanderPocker(ihand1, ihand2, isShowAni);
            }
            else
            {
                mMainRoleItem.ShowOmahaPokerSuccess(show1, show2, show3, show4);
                mMainRoleItem.mPlayerInfo.ShowOmahaHanderPocker(ihand1, ihand2, ihand3, ihand4, isShowAni);
                // Community card colours are reset for the four-card reveal everywhere except
                // during settlement.
                if (Singleton<RoomMgr>.Instance.GetCurrentGameStatus() != GameStatus.SETTLEMENT)
                {
                    ResetCommuityPokersColor();
                }
            }
        }
        else if (mRoomOption.game_type == GameType.TEXAS)
        {
            arrPlayerItem[clientIdx].mPlayerPocker.SetPockerInfo(show1, show2, false, -2f, null);
            arrPlayerItem[clientIdx].mPlayerInfo.ShowHanderPocker(ihand1, ihand2, isShowAni);
        }
        else
        {
            arrPlayerItem[clientIdx].mPlayerPocker.SetOmahaPockerInfo(show1, show2, show3, show4, false, -2f, null);
            arrPlayerItem[clientIdx].mPlayerInfo.ShowOmahaHanderPocker(ihand1, ihand2, ihand3, ihand4, isShowAni);
        }
    }

    public void OnClearDeskRaise()
    {
        if (mMainRoleItem.gameObject.activeInHierarchy && mMainRoleItem.mPlayerInfo != null)
        {
            // If the main role's PosInfo is missing, the method returns, so no seat's colour is
            // refreshed at all.
            PosInfo mainPos = Singleton<RoomMgr>.Instance.GetPosInfoByPosID(mMainRoleItem.mPlayerInfo.mIdx, -1);
            if (mainPos == null)
            {
                return;
            }
            if (mainPos.roleStatus == RoleStatus.FOLD)
            {
                mMainRoleItem.mPlayerInfo.RushPlayerColor();
            }
        }

        // Every seat whose status is FOLD gets its colour refreshed. Items with no player info or
        // no PosInfo are skipped.
        foreach (PlayerItem item in arrPlayerItem)
        {
            if (item.mPlayerInfo == null)
            {
                continue;
            }
            PosInfo posInfo = Singleton<RoomMgr>.Instance.GetPosInfoByPosID(item.mPlayerInfo.mIdx, -1);
            if (posInfo == null)
            {
                continue;
            }
            if (posInfo.roleStatus == RoleStatus.FOLD)
            {
                item.mPlayerInfo.RushPlayerColor();
            }
        }
    }

    //本局结束
    public void OnEndCurrentGame(List<SettltNode> result, int iMsgTime, int insurance_result, int iHandNum)
    {
        // Order matters here: the raise UI is hidden, mISInfo is cleared, bets are collected
        // (CollectBets reports whether the end sequence must wait), and then all-in status and
        // tips are cleared.
        HiedeRaiseInfo();
        mISInfo = null;
        bool isShowAni = StringUtility.isShowAnimtion(iMsgTime);
        bool isWait = CollectBets(isShowAni);
        EndAllinAndStatus();
        CloseITTips();
        // The pot total is read after CollectBets and passed to the review panel together with the
        // result and hand number.
        int allPotNum = AvatarUtility.GetCurrentAllPotNum();
        if (mReview)
        {
            mReview.UpdateReviewInfo(result, allPotNum, insurance_result, iHandNum);
        }

        CfgDef.EndDate endDate = new CfgDef.EndDate();
        endDate.result = result;
        endDate.isShowAni = isShowAni;
        endDate.isWait = isWait;
        isEndAniDoind = true;
        // Stopping any running OnGameEnd first keeps only one end sequence alive. The sequence
        // receives the result and both flags packed in an EndDate.
        StopCoroutine("OnGameEnd");
        StartCoroutine("OnGameEnd", endDate);
    }

    public void OnClickMeua()
    {
        if (mMeuaItem && mMeuaItem.isShow)
        {
            mMeuaItem.gameObject.SetActive(false);
        }
        if (mMeuaItem && !mMeuaItem.isShow)
        {
            mMeuaItem.gameObject.SetActive(true);
            mMeuaItem.Init();
        }
    }

    //点击空位入座，筹码不足时打开买入界面
    public void ShowAddBet(int mSeatidx)
    {
        // The bit with value 2 in ban blocks seating. It is checked first, so a banned player
        // never reaches the buy panel.
        if ((Singleton<RoomMgr>.Instance.mMainRoleInfoInRoom.ban & 2) > 0)
        {
            HUDInfo.ShowErrorMsg(StringUtility.Localize(20000106, "您已经被房主禁止入座"));
            return;
        }
        // A negative seat index, or a main role who is already seated (PlayerMainIsSitDown not
        // -1), does nothing.
        if (mSeatidx < 0 || Singleton<RoomMgr>.Instance.PlayerMainIsSitDown() != -1)
        {
            return;
        }

        // Required chips are one big blind plus the ante times m_BigBlind / 10000, plus another
        // big blind with straddle. For example, big blind 20, ante 5 and m_BigBlind 20000 give 20
        // + 10 = 30, or 50 with straddle.
        int needJetton = Singleton<RoomMgr>.Instance.GetRoomBigBlind() + Singleton<RoomMgr>.Instance.GetCurrentRoomOptions().ante * mconf.m_BigBlind / 10000;
        if (Singleton<RoomMgr>.Instance.GetCurrentRoomOptions().straddle)
        {
            needJetton += Singleton<RoomMgr>.Instance.GetRoomBigBlind();
        }

        // A player short on chips gets the buy panel instead of a sit-down request.
        if (Singleton<RoomMgr>.Instance.mMainRoleInfoInRoom.jetton < needJetton)
        {
            ShowAddBetInfo(mSeatidx, false);
            return;
        }

        SitDown_Req req = new SitDown_Req();
        req.pos = mSeatidx;
        if (mRoomOption.gps_limit)
        {
            LocationInfo location = Singleton<GPSManager>.Instance.GetData();
            // With gps_limit, a zero longitude or latitude counts as having no location: GPS is
            // restarted and no request is sent.
            if (location.longitude == 0f || location.latitude == 0f)
            {
                Singleton<GPSManager>.Instance.Start();
                string msg = StringUtility.Localize(20000214, "GPS信息获取失败，请稍后再试。");
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), msg, null, null);
                return;
            }
            req.gps = new PositionCoord();
            req.gps.height = location.altitude;
            req.gps.longitude = location.longitude;
            req.gps.latitude = location.latitude;
        }
        // The wait block, given 8f as its duration, is shown before the request is sent to the
        // current room.
        UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8f, true, false, true);
        NetUtility.Send<SitDown_Req>(req, Singleton<RoomMgr>.Instance.CurrentRoomid, 1, string.Empty);
    }

    public void OnClickCloseAddBet()
    {
        goAddBet.SetActive(false);
        isShowAddBet = false;
    }

    private void ShowAddBetInfo(int mPlayerPos, bool isSendBack = false)
    {
        // A seat of -1 is ignored.
        if (mPlayerPos == -1)
        {
            return;
        }
        // The seat is stored even when the call only closes the panel.
        PlayerPosidx = mPlayerPos;
        // If the panel is already open, the call closes it, so this method acts as a toggle.
        if (isShowAddBet)
        {
            goAddBet.SetActive(false);
            isShowAddBet = false;
            return;
        }

        goAddBet.SetActive(true);
        isShowAddBet = true;
        isSendBackMsg = isSendBack;
        if (lbCurrOrMax)
        {
            int maxBuy = Singleton<RoomMgr>.Instance.mMainRoleInfoInRoom.maxbuy;
            int total = Singleton<RoomMgr>.Instance.mMainRoleInfoInRoom.total;
            // A maxbuy of -1 is shown as having no upper limit.
            lbCurrOrMax.text = StringUtility.Localize(20000112, "当前/总带入：") + StringUtility.ToCurrency(total) + "/"
                + (maxBuy == -1 ? StringUtility.Localize(20000098, "无上限") : StringUtility.ToCurrency(maxBuy));
        }
        if (lbSelfGold)
        {
            lbSelfGold.text = StringUtility.Localize(20000022, "个人财富:") + StringUtility.ToCurrency(AvatarUtility.GetPlayerGold());
        }
        if (lbNoteCreaterTips)
        {
            lbNoteCreaterTips.gameObject.SetActive(false);
        }

        // The slider resets to 9 steps at position 0. OnBuyBetChange then fills in the amount, the
        // fee and the warnings for that position.
        sdBuyBlind.numberOfSteps = 9;
        sdBuyBlind.value = 0f;
        mBuyBetNum = 0;
        lbBuyBlindNum.text = "0";
        lbBuySChange.text = StringUtility.Localize(20000023, "服务费:") + "0";
        isNoMoney = false;
        isNoteCreate = false;
        OnBuyBetChange();
    }

    public void OnUpdateSelfGoldChange()
    {
        if (lbSelfGold)
        {
            lbSelfGold.text = StringUtility.Localize(20000022, "个人财富:") + StringUtility.ToCurrency(AvatarUtility.GetPlayerGold());
        }
        // Recomputes the buy state, because affordability depends on gold.
        OnBuyBetChange();
    }

    //买入滑动条变化
    public void OnBuyBetChange()
    {
        float sliderValue = sdBuyBlind.value;
        int steps = sdBuyBlind.numberOfSteps;
        int stepIdx = 0;
        // Matches the slider value to a step index. With 9 steps each step is i/8, so 0.25 gives
        // index 2. If no step matches within 1e-7, the index stays 0.
        for (int i = 0; i < steps; i++)
        {
            float stepValue = i * 1f / (steps - 1);
            if (Mathf.Abs(sliderValue - stepValue) < 1e-07)
            {
                stepIdx = i;
                break;
            }
        }
        // small_buy / 50 shifts the range. For example, small_buy 100 adds 2, so index 2 becomes
        // 4, and with a minimum buy blind of 200, mBuyBetNum is 800.
        stepIdx += mRoomOption.small_buy / 50;
        mBuyBetNum = stepIdx * Singleton<RoomMgr>.Instance.GetMinBuyBlind();

        long cost = Singleton<ConfBuyBlindCost>.Instance.GetBuyCost(mBuyBetNum);
        lbBuyBlindNum.text = StringUtility.ToCurrency(mBuyBetNum);
        lbBuySChange.text = StringUtility.Localize(20000023, "服务费:") + StringUtility.ToCurrency(cost);
        // All warning state and the confirm button are reset before the checks, so each slider
        // move starts from a clean state.
        isNoMoney = false;
        isNoteCreate = false;
        lbNoteCreaterTips.gameObject.SetActive(false);
        btnSureBuy.isEnabled = true;
        mChangeMax = 0;

        // First check: gold must cover the amount plus the fee. If it does not, the red warning
        // shows and the checks stop.
        if (AvatarUtility.GetPlayerGold() < mBuyBetNum + cost)
        {
            isNoMoney = true;
            lbNoteCreaterTips.gameObject.SetActive(true);
            lbNoteCreaterTips.text = StringUtility.Localize(20000025, "个人财富不足，不能购买");
            lbNoteCreaterTips.color = new Color(230 / 255f, 81 / 255f, 81 / 255f);
            RushSendBtnStatus();
            return;
        }

        int canBuy = AvatarUtility.GetPlayerCanBuyInRoom(Singleton<RoomMgr>.Instance.CurrentRoomid);
        // A canBuy of -1 skips this check. Going above canBuy disables confirm.
        if (canBuy != -1 && mBuyBetNum > canBuy)
        {
            lbNoteCreaterTips.gameObject.SetActive(true);
            lbNoteCreaterTips.text = StringUtility.Localize(20000050, "超过最大携带不能购买");
            btnSureBuy.isEnabled = false;
            RushSendBtnStatus();
            return;
        }

        int toMaxBuy = AvatarUtility.GetHowMuchToMaxBuy(Singleton<RoomMgr>.Instance.CurrentRoomid);
        // Going past the headroom left to maxbuy still allows a purchase, but flags it for the
        // owner. mChangeMax is the maxbuy that would be needed; for example, maxbuy 1000, toMaxBuy
        // 200 and amount 500 give 1300.
        if (toMaxBuy != -1 && mBuyBetNum > toMaxBuy)
        {
            isNoteCreate = true;
            mChangeMax = Singleton<RoomMgr>.Instance.mMainRoleInfoInRoom.maxbuy + mBuyBetNum - toMaxBuy;
            lbNoteCreaterTips.gameObject.SetActive(true);
            lbNoteCreaterTips.text = StringUtility.Localize(20000024, "超过最大买入筹码，将通知房主确认，房主确认后才会购买筹码");
            spBuySliderPic.color = new Color(230 / 255f, 81 / 255f, 81 / 255f);
            // Confirm stays disabled until server time passes iLastAddBetTime + 10.
            bool inCooldown = iLastAddBetTime + 10 > Singleton<ServerTime>.Instance.CurServerTime;
            btnSureBuy.isEnabled = !inCooldown;
        }
        else
        {
            // Within the limits, the slider graphic returns to its initial colour.
            spBuySliderPic.color = mInitColor;
        }
        RushSendBtnStatus();
    }
}
