/*
 * Handles table events for the game form: another player's profile, remark names, the speak
 * button, buying extra time, rotating seats, the end-of-game prompt, emote animations, the blind
 * label and end-of-round seat cleanup. Most methods work on the seat widgets in arrPlayerItem plus
 * mMainRoleItem. They turn server seat ids into on-screen indices through RoomMgr, with
 * arrPlayerItem[0].mPlayerInfo.mIdx as the reference seat. Requests to the server first show a
 * wait block and are sent to RoomMgr.Instance.CurrentRoomid. During a seat move,
 * RoomMgr.Instance.isUIGameMovePos is true; it is cleared both by a timed Invoke and by the
 * end-of-move coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using GameProtocol;
using UnityEngine;

public partial class UIGame : UIForm, FriendMgr.Listener, PlayerMain.Listener, RoomMgr.Listener
{

    public void OnShowOtherRoleInfo(RoleInfo mrole)
    {

        // Does nothing unless the profile panel exists and the reply carries base info.
        if (mOtherRoleInfo && mrole != null && mrole.rolebaseinfo != null)
        {
            // Replies for any role other than the one last asked for in iTempRoleID are dropped,
            // so a late reply cannot open the panel for the wrong player.
            if (this.iTempRoleID != mrole.roleid)
                return;
            RoleInfoInRoom mroleinfo = RoomMgr.Instance.GetRoleInfoByRoleID(iTempRoleID);
            // The pending id goes back to -1 once matched, so a repeated reply for the same role
            // fails the check above.
            iTempRoleID = -1;
            if (mroleinfo == null)
                return;
            mOtherRoleInfo.isAllIn = false;
            bool isPlaying = false;
            PosInfo mposinfo = RoomMgr.Instance.GetPosInfoByPosID(mroleinfo.position);
            // Only a role with a seat record counts as playing; without one, isPlaying and isAllIn
            // both stay false and ShowOtherInfo gets a null seat.
            if (mposinfo != null)
            {
                isPlaying = true;
                mOtherRoleInfo.isAllIn = mposinfo.isallin;
            }
            mOtherRoleInfo.mroleinfoinroom = mroleinfo;
            mOtherRoleInfo.gameObject.SetActive(true);
            mOtherRoleInfo.ShowOtherInfo(mrole.rolebaseinfo, mrole.roleexploits, isPlaying, mposinfo);
        }
    }

    public void ChanagePlayerRemark(int iPlayerID, string strRemark, CfgDef.RemarkTagType reTag = CfgDef.RemarkTagType.NONE)
    {
        // Every update, including the seat label, depends on the profile panel reference being
        // set.
        if (mOtherRoleInfo != null)
        {
            // A null remark skips every update; an empty string is still applied.
            if (strRemark != null)
            {
                if (mOtherRoleInfo.gameObject.activeInHierarchy)
                {
                    mOtherRoleInfo.UpdateName(iPlayerID, strRemark);
                }
                if (mRoomInfoItem.gameObject.activeInHierarchy)
                {
                    mRoomInfoItem.UpdateName(iPlayerID, strRemark);
                }

                PosInfo mPosInfo = RoomMgr.Instance.GetPosInfoByRoleIDNoRoomInfo(iPlayerID);
                if (mPosInfo != null)
                {
                    // The server seat id is mapped to a client index relative to seat 0's mIdx, so
                    // the new name lands on the seat as it is drawn on screen.
                    int iClientPos = RoomMgr.Instance.GetClientPosIdxByServerPosIdx(arrPlayerItem[0].mPlayerInfo.mIdx, mPosInfo.posid);
                    arrPlayerItem[iClientPos].mPlayerInfo.ChangrRoleName(strRemark);
                }
            }
        }
    }

    /// <summary>
    /// Room creators can always speak. Anyone else can speak only when bit value 4 of their ban
    /// mask is clear, the room's voice option is on and the local game voice switch is on.
    /// </summary>
    public void RushBtnSoundStatus()
    {
        // Also refreshes the cached mRoomOption, which SetOption writes as well.
        mRoomOption = RoomMgr.Instance.GetCurrentRoomOptions();
        if (mRoomOption == null)
            return;
        if (RoomMgr.Instance.mMainRoleInfoInRoom == null)
            return;
        if ((AvatarUtility.MainRoleIsCreater()))
        {
            btnSpeak.isEnabled = true;
            spSpeakMark.gameObject.SetActive(false);
            if (goSpeakText)
            {
                goSpeakText.SetActive(false);
            }
        }
        else if ((RoomMgr.Instance.mMainRoleInfoInRoom.ban & 4) == 0 && mRoomOption.voice&& GameAudio.Instance.bGameVoiceOn)
        {

            btnSpeak.isEnabled = true;
            spSpeakMark.gameObject.SetActive(false);
        }
        else
        {
            // When the button is disabled, the mark shows without text if room voice is off, or
            // with text if the role is banned. If only the local voice switch is off, no mark
            // shows.
            btnSpeak.isEnabled = false;
            spSpeakMark.gameObject.SetActive(false);
            if (!mRoomOption.voice)
            {
                spSpeakMark.gameObject.SetActive(true);
                if (goSpeakText)
                {
                    goSpeakText.SetActive(false);
                }
            }
            else if ((RoomMgr.Instance.mMainRoleInfoInRoom.ban& 4) > 0) {
                spSpeakMark.gameObject.SetActive(true);
                if (goSpeakText)
                {
                    goSpeakText.SetActive(true);
                }
            }
        }
    }
    public void OnChangeTalkStatus()
    {
        // A talk status change is handled by running the same speak rules again.
        RushBtnSoundStatus();
    }

    #region 加时操作

    /// <summary>
    /// 点击加时的按钮
    /// </summary>
    public void OnClickAddTime()
    {
        // The request carries no fields; only the target room id is sent.
        ApplyDelay_Req req = new ApplyDelay_Req();
        UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."));
        NetUtility.Send<ApplyDelay_Req>(req, RoomMgr.Instance.CurrentRoomid);
    }

	/// <summary>
	/// 刷新加时界面的界面状态
	/// </summary>
	public void UpDateAddTimeLable(int itimes)
    {
        goAddTime.SetActive(true);
        // Looks up the cost row for the next extension, so after two extensions itimes is 2 and
        // row 3 is used.
        CfgDef.CFG_Delay AddTimeCost = ConfDelay.Instance.GetTimeCost(itimes + 1);
        bool isenough = true;
        if (AddTimeCost.m_Type == 100001)
        {//金币
            spGodOrDia.spriteName = "gold";
            if (AddTimeCost.m_Cost > AvatarUtility.GetPlayerGold())
            {
                isenough = false;
            }
        }
        else if (AddTimeCost.m_Type == 100002)
        {//钻石
            spGodOrDia.spriteName = "diamond";
            if (AddTimeCost.m_Cost > AvatarUtility.GetPlayerJewel())
            {
                isenough = false;
            }
        }


        // A zero cost shows the free label but leaves btnAddTime.isEnabled as it was. A currency
        // type other than the two above keeps the old icon and counts as affordable.
        if (AddTimeCost.m_Cost == 0)
        {
            lbAddTimeCost.text = StringUtility.Localize(20000133, "免费");
            lbAddTimeCost.color = Color.white;
        }
        else
        {
            lbAddTimeCost.text = "-" + AddTimeCost.m_Cost.ToString();
            if (isenough)
            {
                lbAddTimeCost.color = Color.white;
                btnAddTime.isEnabled = true;
            }
            else
            {
                // When the player cannot afford the next extension, the cost turns red and the
                // button is disabled.
                lbAddTimeCost.color = new Color(230.0f / 255.0f, 81.0f / 255.0f, 81.0f / 255.0f);
                btnAddTime.isEnabled = false;
            }
        }
    }


    #endregion
    #region 移位操作

    /// <summary>
    /// Slides every seat widget to its layout slot after the table is rotated by iMovePos.
    /// </summary>
    void MovePlace(int iMovePos)
    {
        // Auto-rotation is switched off for all four orientations while seats move.
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        RoomMgr.Instance.isUIGameMovePos = true;
        foreach (PlayerItem item in this.arrPlayerItem)
        {
            // Adding mRoomNum keeps the left operand non-negative, because C# % keeps the sign.
            // With 9 seats, desk index 2 and move 4, this gives (2-4+9)%9 = 7. A result of 0
            // becomes mRoomNum, so slots run from 1 to mRoomNum.
            int position = (((item.mPlayerInfo.mPlayerDeskIdx - iMovePos) + mRoomNum) % mRoomNum);
            if (position == 0)
            {
                position = mRoomNum;
            }
            // The orientation argument is the inverse of s_bScreenH.
            CfgDef.CFG_PlayerLocation mConfLocation = ConfRoomCoordinates.Instance.GetLocationConfByIdx(mRoomNum, position, !(UIGame.s_bScreenH));
            item.MovePlayerDeskInfo(mConfLocation.m_PlayerInfo);
        }   
        // The move flag is cleared by a 0.7 s timer and again at the end of the coroutine, which
        // waits 0.6 s first only when animations are on.
        Invoke("CloseisUIGameMovePos",0.7f);
        StartCoroutine(OnMovePosEnd());
    }
    public void CloseisUIGameMovePos()
    {
        RoomMgr.Instance.isUIGameMovePos = false;
    }
    /// <summary>
    /// Role info is shown while the room is waiting, ready or over, or while the game is in flop or
    /// shuffle; otherwise it is hidden.
    /// </summary>
    public void OnMovePosEndRushUI()
    {
         if (RoomMgr.Instance.GetCurrentRoomStatus() == RoomStatus.RST_Waitting ||
             RoomMgr.Instance.GetCurrentRoomStatus() == RoomStatus.RST_GameOver ||
             RoomMgr.Instance.GetCurrentRoomStatus() == RoomStatus.RST_Ready)
         {
             ShowAllRoleInfo(true);
         }
         else if (RoomMgr.Instance.GetCurrentGameStatus() == GameStatus.GST_Flop || RoomMgr.Instance.GetCurrentGameStatus() == GameStatus.GST_Shuffle)
         {
             ShowAllRoleInfo(true);
         }
         else
         {
             ShowAllRoleInfo(false);
         }


        // A countdown parked in currentposid/mEndTimes during the move is put back on the seat at
        // its new client index, and both are then reset.
        if (currentposid!=-1)
        {
            mCurrentOperPosIDX=RoomMgr.Instance.GetClientPosIdxByServerPosIdx(arrPlayerItem[0].mPlayerInfo.mIdx,currentposid);
            DeskOf(currentposid).UpdateCDTimes(mEndTimes);
            mEndTimes = 0;
            currentposid = -1;
        }
        UpdateStraddleInfo();
    }
    IEnumerator OnMovePosEnd()
    {
        if (RoomMgr.Instance.isShowAnition)
        {
            yield return new WaitForSeconds(0.6f);
        }
        UIAnim.MovePosEnd();
        OnMovePosEndRushUI();
        SetScreenLocked(s_bScreenLocked);
        
        RoomMgr.Instance.isUIGameMovePos = false;
    }
    
    #endregion
    #region 牌局结束
    /// <summary>
    /// 收集所有吃
    /// </summary>
    bool CollectPots(bool isShowAni)
    {
        // Returns false and collects nothing unless the current pot info has a list of at least
        // two pots.
        PotInfo mpotinfo = RoomMgr.Instance.GetCurrentPotInfo();
        if (mpotinfo == null)
            return false;
        if (mpotinfo.pot == null)
            return false;
        if (mpotinfo.pot.Count <= 1)
            return false;
        mPotItem.CollectAllPots(isShowAni);
        if (isShowAni)
        {
            // The collect sound plays only when the animated collection is requested.
            PubAudioPlayer.SoundPlay("chipcollect", PubAudioPlayer.ePubAudioType.pub);
        }
        return true;
    }

    public void NoteGameOver(GameProtocol.RoomRecord mResult)
    {
        if (mResult == null)
            return;
        UIRoot mUIRoot = FindObjectOfType<UIRoot>();
        // The prompt is shown only when a UIRoot exists in the scene. The record travels as the
        // box's data, and the box calls back OnConfirmOnGameOver by name.
        if (mUIRoot != null)
        {
            string szTitle = StringUtility.Localize(20000020, "提示");
            string szMsg = StringUtility.Localize(20000134, "时间到，牌局结束.");
            UIMessageBox.ShowMessageOk(szTitle, szMsg, gameObject, "OnConfirmOnGameOver", mResult);
        }
    }

    public void PlayerExpression(int id)
    {
        mMainRoleItem.mPlayerInfo.PlayerExpression(id);
    }
    public void OnConfirmOnGameOver(UIMessageBox.Message msg)
    {
        // Both OK and cancel close this form and open the statistics form, which is filled with
        // the RoomRecord passed through the message data.
        if (msg.result == UIMessageBox.eResult.ok||msg.result== UIMessageBox.eResult.cancel)
        {
            // 关闭游戏
            OnCloseUi();
            // 打开排行榜
            UIStatistics mstatistics = UIFormManager.OpenForm<UIStatistics>(UILayerType.LATER_UP, ShowHideDirection.none, ShowHideDirection.none, UIAnchorType.CENTER, true);
            if (mstatistics != null)
            {
                mstatistics.SetInfo(msg.data as GameProtocol.RoomRecord);
            }
        }
    }

    #endregion


    public void OnClickLooker(int mid)
    {
        // Closes the OnCloseZhanji panel before opening the chosen player's profile.
        OnCloseZhanji();
        ShowOtherRoleInfo(mid);
    }

    public void OnGetRoomOption(int iSmallBuy)
    {
    }
    public void OnTaskChange(CfgDef.enumPokerNewType type)
    {
        RushTaskInfo();
    }

    private void RushTaskInfo()
    {
        //检查是否有未做的任务
        int num = PlayerMain.Instance.GetDoingTaskNum;
        int note = PlayerMain.Instance.GetNoteMessageNum;

        // The badge count is the new-note value plus the number of tasks in progress. If that is
        // zero but note messages exist, the button shows without a count; otherwise it is hidden.
        int totalNum = PlayerMain.Instance.GetisHaveNewNote() + num;
        if (totalNum > 0)
        {
            goTaskBtn.SetActive(true);
            lbTask.gameObject.SetActive(true);
            goTaskBG.SetActive(true);
            lbTask.text = "" + totalNum;
        }
        else if (note > 0)
        {
            goTaskBtn.SetActive(true);
            lbTask.gameObject.SetActive(false);
            goTaskBG.SetActive(false);
        }
        else
        {
            goTaskBtn.SetActive(false);
            lbTask.gameObject.SetActive(false);
            goTaskBG.SetActive(false);
        }
    }

    private void UpDateFinger()
    {
        // A pointer 100 or more pixels from vtOnTouch switches the speak overlay to its
        // release-to-cancel look.
        float fDistance = Vector3.Distance(Input.mousePosition, vtOnTouch);
        if (fDistance >= 100)
        {
            if (spSpeakCancel)
                spSpeakCancel.spriteName = "ui_game_talk_cancel";
            if (lbSpeakCancel)
                lbSpeakCancel.text = StringUtility.Localize(20000288, "松开确定取消");
        }
        else
        {
            if (spSpeakCancel)
                spSpeakCancel.spriteName = "ui_game_talk";
            if (lbSpeakCancel)
                lbSpeakCancel.text = StringUtility.Localize(20000287, "上滑取消发送");
        }

        // Each call adds one frame's Time.deltaTime to the press time.
        mPressEllaps += Time.deltaTime;

        // With a total of 60 s and 15 s pressed, 45 s remain, fComplete is 0.75 and the fill is
        // 0.25. The label truncates, so 4.9 shows "4".
        float fLeftTime = fTotalSpeakTime - mPressEllaps;
        float fComplete = fLeftTime / fTotalSpeakTime;
        spSpeakTimer.fillAmount = 1.0f - fComplete;
        if (lbSpeakTimer)
            lbSpeakTimer.text = ((int)fLeftTime).ToString();
    }

    #region 整理房间信息
    void RushRoomLockStatus()
    {
        GameProtocol.RoomOptions mroomoption = RoomMgr.Instance.GetCurrentRoomOptions();
        if (mroomoption == null)
            return;
        // The lock icon shows exactly when the room's stranger option is set.
        goRoomLock.gameObject.SetActive(mroomoption.stranger);
    }
    #endregion

    public void OnCreaterOperRoleMaxBuy(RoleInfoInRoom mRole, int iOldMax)
    {
        // The profile panel gets the new role record only while it is visible.
        if (mOtherRoleInfo.gameObject.activeInHierarchy)
        {
            mOtherRoleInfo.mroleinfoinroom = mRole;
        }
    }

    void SendMessage(OperType mOper, int Num)
    {
        // Sends a game operation of the given type and amount to the current room behind a wait
        // block.
        GameProtocol.OperGame_Req mOperGameReq = new GameProtocol.OperGame_Req();
        mOperGameReq.type = mOper;
        mOperGameReq.num = Num;
        UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."));
        NetUtility.Send<GameProtocol.OperGame_Req>(mOperGameReq, RoomMgr.Instance.CurrentRoomid);
    }

    void ShowAction(int iFrom, int iTo, int id, string strRoleName)
    {
        // Does nothing if the target index is outside arrPlayerItem, the goAction template is
        // missing or no config exists for the id.
        if (iTo < 0 || iTo >= arrPlayerItem.Length)
            return;
        if (goAction == null)
        {
            return;
        }
        CfgDef.CFG_Action mAction = ConfAction.Instance.GetExpressionByID(id);
        if (mAction == null)
        {
            return;
        }
        // 准备实例化代表动画贴图的Object
        GameObject gofinAni = Instantiate(goAction);
        gofinAni.SetActive(true);
        gofinAni.name = mAction.m_Action;
        // 设置射击贴图的面片Object
        UISprite spAction = gofinAni.GetComponent<UISprite>();
        if (spAction == null)
        {
            gofinAni.SetActive(false);
            Destroy(gofinAni);
            return;
        }
        // The clone is parented next to the template so both share the same local coordinate
        // space.
        gofinAni.transform.parent = goAction.transform.parent.transform;

        string assetPath =sConfigPathInResource + mAction.m_Action;
        // The action prefab is loaded from Resources by path and instantiated only to supply its
        // UIAtlas; the copy is handed on so it can be destroyed later.
        GameObject mo = Resources.Load(assetPath) as GameObject;
        GameObject goAniObject = GameObject.Instantiate(mo);
        mo = null;
        UIAtlas mActionAtlas = goAniObject.GetComponentInChildren<UIAtlas>();
        if (mActionAtlas == null)
        {
            goAniObject.SetActive(false);
            Destroy(goAniObject);
            goAniObject = null;
            return;
        }

        spAction.atlas = mActionAtlas;
        // The sprite starts on the atlas entry named "1".
        spAction.spriteName = "1";


        // Source rules: index 0 uses the main role's head when the player is seated, a negative
        // index uses the looker name label, and any other index uses that seat's head.
        if (iFrom == 0 && RoomMgr.Instance.PlayerMainIsSitDown() != -1)
        {//从我来
            gofinAni.transform.localPosition = this.mMainRoleItem.gameObject.transform.localPosition + mMainRoleItem.mPlayerInfo.gameObject.transform.localPosition + mMainRoleItem.mPlayerInfo.spPlayerHead.gameObject.transform.localPosition;
        }
        else if (iFrom < 0)
        {//looker说的
            // The division is done in integers before becoming a float, so 24 sprites at m_Frame
            // 10 give 24/10 + 1 = 3.
            float fframeNum = mActionAtlas.spriteList.Count / mAction.m_Frame + 1;
            gofinAni.transform.localPosition = mLookActionName.transform.localPosition + mLookActionName.GetAniPosAndSetName(strRoleName, mAction.m_Action, fframeNum);
        }
        else
        {
            gofinAni.transform.localPosition = this.arrPlayerItem[iFrom].mPlayerInfo.gameObject.transform.localPosition + this.arrPlayerItem[iFrom].mPlayerInfo.spPlayerHead.gameObject.transform.localPosition;
        }
        gofinAni.transform.localRotation = goAction.transform.localRotation;
        //获取终点的id
        Vector3 end1 = new Vector3();
        Vector3 end2 = new Vector3();
        if (iTo == 0 && RoomMgr.Instance.PlayerMainIsSitDown() != -1)
        {
            end1 = this.mMainRoleItem.gameObject.transform.localPosition + mMainRoleItem.mPlayerInfo.gameObject.transform.localPosition + mMainRoleItem.mPlayerInfo.spPlayerHead.gameObject.transform.localPosition;
        }
        else
        {
            end1 = this.arrPlayerItem[iTo].mPlayerInfo.gameObject.transform.localPosition + this.arrPlayerItem[iTo].mPlayerInfo.spPlayerHead.gameObject.transform.localPosition;
        }
        spAction.MakePixelPerfect();
        // The end scale is captured after MakePixelPerfect and before the start scale factor is
        // applied.
        Vector3 fDestorySCale = gofinAni.transform.localScale;
        // Type 1 scales by m_Scale1 and flies to the target in 0.5 s, then plays there. Type 2
        // flies to the template's position in 0.25 s, then PlayAndMove carries it to the target.
        // Type 3 is handled by MoveNewAction.
        if (mAction.m_Type == 1)
        {//正常放大到终点
            gofinAni.transform.localScale = new Vector3(gofinAni.transform.localScale.x * mAction.m_Scale1, gofinAni.transform.localScale.y * mAction.m_Scale1, 1);
            fDestorySCale = new Vector3(fDestorySCale.x * mAction.m_Scale2, fDestorySCale.y * mAction.m_Scale2, 1);
            StartCoroutine(MoveAction(fDestorySCale, goAniObject, mAction.m_Frame, gofinAni, end1, 0.5f,true,end1));
        }
        else if (mAction.m_Type == 2)
        {//移动到 -> 开始位置
            gofinAni.transform.localScale = new Vector3(gofinAni.transform.localScale.x * mAction.m_Scale1, gofinAni.transform.localScale.y * mAction.m_Scale1, 1);
            fDestorySCale = new Vector3(fDestorySCale.x * mAction.m_Scale2, fDestorySCale.y * mAction.m_Scale2, 1);
            end2 = goAction.transform.localPosition;
            StartCoroutine(MoveAction(fDestorySCale, goAniObject,mAction.m_Frame,gofinAni, end2, 0.25f, false, end1));
        }
        else if (mAction.m_Type == 3)
        {//特殊的，调用自己的
            MoveNewAction(fDestorySCale, goAniObject, mAction, gofinAni, end1);
        }
        else
        {
            Debug.Log("Action config error");
        }
        // The sound clip shares the action's name and plays whichever type ran.
        PubAudioPlayer.SoundPlay(mAction.m_Action,PubAudioPlayer.ePubAudioType.pub);
    }

    IEnumerator MoveAction(Vector3 fScale,GameObject goDestory,int iFrame,GameObject MoveObj,Vector3 end1,float ftime,bool isEnd,Vector3 end2)
    {
        // The flight is capped at twice ftime in real time, so a slow frame rate ends it before
        // the object arrives.
        float AniEndTime = 2*ftime + Time.realtimeSinceStartup;

        float tDistance1 = Vector3.Distance(MoveObj.transform.localPosition, end1);
        // Distance per step, assuming one step per target frame. With 300 units, ftime 0.5 and
        // a frame rate of 60, that is 10 units a step over 30 steps.
        int iRate = FunctionUtility.GetFrameRate();
        float MoveSpeed1 = tDistance1 / ftime / iRate;
        
        Vector3 oldScale = MoveObj.transform.localScale;
        float xChangeScale = 0;
        float yChangeScale = 0;
        // The scale change per step is spread like the distance, over ftime times iRate steps.
        if (fScale != oldScale)
        {
            float xdelta = fScale.x - oldScale.x;
            float ydelta = fScale.y - oldScale.y;
            xChangeScale = xdelta / ftime / iRate;
            yChangeScale = ydelta / ftime / iRate;
        }

        // The loop ends when the object reaches end1 or the time cap passes, whichever comes
        // first.
        while (AniEndTime - Time.realtimeSinceStartup > 0)
        {

            if (MoveObj.transform.localPosition != end1)
            {
                
                MoveObj.transform.localPosition = Vector3.MoveTowards(MoveObj.transform.localPosition, end1, MoveSpeed1);
                MoveObj.transform.localScale = new Vector3(MoveObj.transform.localScale.x + xChangeScale, MoveObj.transform.localScale.y + yChangeScale, MoveObj.transform.localScale.z);
            }
            else
            {
                    break;
            }
            // Each step waits one target-frame interval, so the speeds above match real time only
            // when frames keep up.
            yield return new WaitForSeconds(1.0f / iRate);
        }
        // With a UISpritePlay component, the loaded atlas object is handed over for destruction
        // after playback; without one, both objects are destroyed at once.
        UISpritePlay spPlayer = MoveObj.GetComponent<UISpritePlay>();
        if (spPlayer)
        {
            spPlayer.Framerate = iFrame;
            spPlayer.lstDestoty.Add(goDestory);
            spPlayer.isDestory = true;
            if (!isEnd)
            {
                spPlayer.PlayAndMove(MoveObj, end2, ftime,oldScale);
            }
            else
            {
                spPlayer.Play(false);
            }
        }else
        {
            goDestory.SetActive(false);
            Destroy(goDestory);
            goDestory = null;
            MoveObj.SetActive(false);
            Destroy(MoveObj);
            MoveObj = null;
        }
    }
    public void OnSendAction(int idx,int ipos)
    {
        if (ipos < 0)
            return;
        // The server seat is mapped to a client index. The sender is index 0 when seated, or -1 to
        // use the looker label with a localized self name.
        int icpos = RoomMgr.Instance.GetClientPosIdxByServerPosIdx(arrPlayerItem[0].mPlayerInfo.mIdx, ipos);
        int mfromidx = 0;
        if (RoomMgr.Instance.PlayerMainIsSitDown() == -1)
        {//没有坐下
            mfromidx = -1;
        }
        ShowAction(mfromidx, icpos, idx, StringUtility.Localize(20000144, "我~~~"));
    }
    #region 置顶消息
    public void ShowTopNote(int iTime)
    {
        // iTime is in seconds and is divided as an integer, so 150 shows 2 minutes.
        string strNote = string.Format(StringUtility.Localize(20000190, "牌局将在{0}分钟后结束"), iTime / 60);
        UITopNotice.AddNotice_GameTimer(strNote);
    }
    #endregion


    #region 设置牌局信息
    public void SetOption(GameProtocol.RoomOptions options)
    {
        mRoomOption = options;

        // The blind label shows small/big blind, adds double the big blind when straddle is on,
        // and adds the ante in brackets.
        lbRoomSet.text = StringUtility.Localize(20000100, "盲注：") + mconf.m_SmallBlind.ToString() + "/" + mconf.m_BigBlind.ToString();
        if (options.straddle)
        {
            lbRoomSet.text += "/" + (mconf.m_BigBlind * 2).ToString();
        }
        // The ante option is scaled by the big blind over 10000, so ante 1000 with a big blind of
        // 200 gives 20. A result of 0 adds nothing.
        int iAnte = (options.ante * mconf.m_BigBlind) / 10000;
        if (iAnte > 0)
            lbRoomSet.text += "(" + iAnte.ToString() + ")";

        // y轴均左右对齐，关键是x轴
        if (lbInsurance.gameObject.activeInHierarchy)
        {
            float fspace = 10; // 间隔
			float fw2 = lbInsurance.width;
			float fw1 = lbRoomSet.width;
            // Centres the two labels as a pair. With widths 200 and 100, ftotalOffSet is 150, the
            // blind x is -150+100-10 = -60 and the insurance x is 150-50+10 = 110.
            float ftotalOffSet = (fw1 + fw2) / 2;
            
			m_stPos.vBlindInfo.x = -ftotalOffSet + fw1 / 2 - fspace;
			m_stPos.vInsurance.x = ftotalOffSet - fw2 / 2 + fspace;
			// m_stPos always stores the offsets, but the labels are moved only when s_bScreenH is
			// true.
			if(s_bScreenH) {
                lbRoomSet.transform.localPosition = new Vector3(-ftotalOffSet + fw1 / 2 - fspace, lbRoomSet.transform.localPosition.y);
                lbInsurance.transform.localPosition = new Vector3(ftotalOffSet - fw2 / 2 + fspace, lbInsurance.transform.localPosition.y);
			}

            
        }
        UpdateStraddleInfo();
    }
    #endregion

    #region gameover View的显示与回退
    /// <summary>
    /// Ends the allin and status.
    /// </summary>
    private void EndAllinAndStatus()
    {
        for (int i = 0; i < this.arrPlayerItem.Length; i++)
        {
            PosInfo tpos = RoomMgr.Instance.GetPosInfoByPosID(this.arrPlayerItem[i].mPlayerInfo.mPos.posid);
            if (tpos.status != GameProtocol.PosStatus.PosState_GameOver)
            {
                this.arrPlayerItem[i].mPlayerInfo.spStatue.gameObject.SetActive(false);
            }
            this.arrPlayerItem[i].mPlayerInfo.goAllinTips.SetActive(false);
        }
        this.mMainRoleItem.mPlayerInfo.goAllinTips.SetActive(false);

        // The main role's status sprite is hidden with no state check.
        this.mMainRoleItem.mPlayerInfo.spStatue.gameObject.SetActive(false);
        if (mCurrentOperPosIDX!=-1)
        {
            // Index 0 stands for the main role's widget only when the player is seated; otherwise
            // it is an ordinary seat in arrPlayerItem.
            if (mCurrentOperPosIDX==0 && RoomMgr.Instance.PlayerMainIsSitDown() != -1)
            {
                mMainRoleItem.mPlayerInfo.EndCd();
            }
            else {
                arrPlayerItem[mCurrentOperPosIDX].mPlayerInfo.EndCd();
            }
            // Resetting to -1 keeps a second call from ending the same countdown twice.
            mCurrentOperPosIDX = -1;
        }
    }
    #endregion



    /// <summary>
    /// Hides the talk block on every seat and on the main role, plus the looker talk marker when it
    /// exists.
    /// </summary>
    private void StopAllTalkTIps()
    {
        for (int i = 0; i < arrPlayerItem.Length; i++)
        {
            arrPlayerItem[i].mPlayerInfo.goFGBlock.gameObject.SetActive(false);
        }
        this.mMainRoleItem.mPlayerInfo.goFGBlock.SetActive(false);
        if (goLookerTalk)
            goLookerTalk.gameObject.SetActive(false);
    }
}
