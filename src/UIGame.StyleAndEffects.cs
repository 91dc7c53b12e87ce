/*
 * Drives several table effects for the game screen: the deuce-seven payout animation, the rub-card
 * overlay, switching table and card styles, frame animations built from cloned objects, the
 * buy-chips button countdown and the quick raise buttons. The payout path finds the winner's seat
 * first, then flies chips from every paying seat toward it and finally flies one extra chip that
 * updates the winner's total when it lands. Style switching keeps the last applied table and card
 * styles in fields, so OnStyleChange redraws only what the style manager reports as changed. The
 * rub-card overlay turns screen auto-rotation off when it opens, and NoteHideRubPoker restores it
 * through SetScreenLocked.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using GameProtocol;
using GameDef;
using Engine;
using Engine.Utility;

public partial class UIGame : UIForm, FriendMgr.Listener, PlayerMain.Listener, RoomMgr.Listener
{
    private void PayDeuceSevenAni(GameProtocol.BCDeuceSeven dsInfo)
    {
        // These first steps run before either early return below, so the room manager call, the
        // record refresh, the effect object and the sound all happen even when no winner seat is
        // found.
        RoomMgr.Instance.InPutDeuceSevenInfo();
        // The payer count is taken now because the loop further down removes matched ids from this
        // same list.
        int iNumPayer = dsInfo.lst_player_id.Count;
        if (mRecordView && mRecordView.isOpen)
        {
            mRecordView.UpdateRecordViewInfo();
        }
        if (goDeuceSevenAni)
        {
            goDeuceSevenAni.SetActive(true);
        }
        PubAudioPlayer.SoundPlay("27", PubAudioPlayer.ePubAudioType.pub);
        Vector3 v3ProffPos = new Vector3();
        PlayerDeskInfo winnerDesk = null;
        bool bSearch = false;
        bool bWinerMain = false;
        if (dsInfo.winer_id == AvatarUtility.GetPlayerID()
            && mMainRoleItem.gameObject.activeInHierarchy
            )
        {
            // Adding the info panel, seat item and fly-bet anchor local positions gives one
            // offset, and every chip in this payout flies to it.
            v3ProffPos = this.mMainRoleItem.mPlayerInfo.transform.localPosition + this.mMainRoleItem.transform.localPosition + this.mMainRoleItem.mPlayerInfo.goFlyBet.transform.localPosition;
            winnerDesk = this.mMainRoleItem.mPlayerInfo;
            bSearch = true;
            bWinerMain = true;
        } 
        if(!bSearch)
        {
            for (int i = 0; i < arrPlayerItem.Length; i++)
            {
                // Seats that are hidden, not playing or have no player can be neither winner nor
                // payer.
                if (!arrPlayerItem[i].mPlayerInfo.gameObject.activeInHierarchy
                    || arrPlayerItem[i].mSeatState == eumRoomStats.UserState_NoPlay
                    || arrPlayerItem[i].mPlayerInfo.mPlayer == null
                    )
                {
                    continue;
                }
                if (arrPlayerItem[i].mPlayerInfo.mPlayer.id == dsInfo.winer_id)
                {
                    v3ProffPos = this.arrPlayerItem[i].mPlayerInfo.transform.localPosition + this.arrPlayerItem[i].transform.localPosition + this.arrPlayerItem[i].mPlayerInfo.goFlyBet.transform.localPosition;
                    winnerDesk = this.arrPlayerItem[i].mPlayerInfo;
                    bSearch = true;
                    break;
                }
            }
        }
        if(!bSearch)
        {
            return;
        }
        // winnerDesk is set wherever bSearch is set, so this is a second guard before winnerDesk
        // is used.
        if (winnerDesk == null)
        {
            return;
        }
        for (int i = 0; i < arrPlayerItem.Length; i++)
        {
            if (!arrPlayerItem[i].mPlayerInfo.gameObject.activeInHierarchy
                    || arrPlayerItem[i].mSeatState == eumRoomStats.UserState_NoPlay
                    || arrPlayerItem[i].mPlayerInfo.mPlayer == null
                    )
            {
                continue;
            }
            // iPayerID holds the matched player id itself, not a list position, because Remove
            // below takes a value; -1 means no match, so an id of -1 would count as no payer.
            int iPayerID = -1;
            // iPayerID holds the matched player id itself, not a list position, because Remove
            // below takes a value; -1 means no match, so an id of -1 would count as no payer.
            foreach(int j in dsInfo.lst_player_id)
            {
                if (j == arrPlayerItem[i].mPlayerInfo.mPlayer.id)
                {
                    iPayerID = j;
                    break;
                }
            }
            if (iPayerID != -1)
            {
                arrPlayerItem[i].mPlayerInfo.GetDeuceSevenBet(v3ProffPos, dsInfo.player_pay);
                // Removing the id changes the message's own list, so the main-role check below
                // only sees ids that no seat item took.
                dsInfo.lst_player_id.Remove(iPayerID);
            }
        }

        // The local player pays from the main role item only when they aren't the winner and that
        // item is showing.
        if (bWinerMain == false
            && mMainRoleItem.gameObject.activeInHierarchy
            )
        {
            foreach (int j in dsInfo.lst_player_id)
            {
                if (j == AvatarUtility.GetPlayerID())
                {
                    mMainRoleItem.mPlayerInfo.GetDeuceSevenBet(v3ProffPos, dsInfo.player_pay);
                    break;
                }
            }
        }

        if(goDeuceSevenAni)
        {
            // This extra chip is a copy of the main role's fly-bet chip, even when the local
            // player is not the winner, and it starts at the deuce-seven effect's position.
            GameObject copyobj = GameObject.Instantiate(mMainRoleItem.mPlayerInfo.goFlyBet.gameObject);
            copyobj.transform.parent = goDeuceSevenAni.transform.parent.transform;
            copyobj.transform.localPosition = goDeuceSevenAni.transform.localPosition;
            copyobj.transform.localRotation = Quaternion.identity;
            copyobj.transform.localScale = mMainRoleItem.mPlayerInfo.goFlyBet.gameObject.transform.localScale;
            copyobj.SetActive(true);
            // The winner is shown the whole payout before the chip arrives: player_pay times the
            // payer count captured before removals, plus jackpot_pay. For example 3 payers at 50
            // and a jackpot of 20 show 170.
            winnerDesk.SetTepmDeuceSevenBet(dsInfo.player_pay * iNumPayer + dsInfo.jackpot_pay);
            

            // When the chip reaches the winner's position, the callback RushDecueSevenWinNuM runs
            // on the winner's seat.
            UIAnim.PlayChipMove(copyobj, copyobj.gameObject, v3ProffPos,
            new CfgDef.PlayChipCallBack(winnerDesk.RushDecueSevenWinNuM), 0.8f, false, false, true, 0, false, CfgDef.EnmSoundType.NONE);
        }
    }

    #region 拉牌
    /// <summary>
    /// The name shown is worked out in order: the local player gets a localized fixed text, another
    /// player gets their friend remark name, then their in-room role name, and stays empty if
    /// neither is found.
    /// </summary>
    private void StartRubPoker(int iValue, int iRubPlayerID, int iEndTime)
    {
        string sName = string.Empty;
        bool bMain = false;
        if (iRubPlayerID == AvatarUtility.GetPlayerID())
        {
            bMain = true;
            sName = StringUtility.Localize(20000144, "我~~~");
        }
        else
        {
            string sRemarkName = FriendMgr.Instance.GetRemarkNameByPlayerID(iRubPlayerID);
            if (sRemarkName == null)
            {
                GameProtocol.RoleInfoInRoom roleinfo = RoomMgr.Instance.GetRoleInfoByRoleID(iRubPlayerID);
                if (roleinfo != null)
                {
                    sName = roleinfo.name;
                }
            }
            else
            {
                sName = sRemarkName;
            }
        }
        
        // Without a rub-card item nothing changes, and that includes screen auto-rotation.
        if(mRuPokerItem)
        {
            
            // Auto-rotation is turned off in all four directions while the card is being rubbed;
            // NoteHideRubPoker restores it from s_bScreenLocked.
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
            mRuPokerItem.InitPokerInfo(iValue, bMain, iEndTime, s_bScreenH, sName);
            // In landscape layout the overlay is turned 90 degrees about Z; otherwise its rotation
            // is reset.
            if (s_bScreenH)
            {
                mRuPokerItem.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);
                
            }
            else
            {
                mRuPokerItem.transform.localRotation = Quaternion.identity;
            }

            // The local player's rub uses its own panel depth, while watching someone else's rub
            // puts the panel one step above the main panel.
            if (bMain)
            {
                plRubPoker.depth = iRubPokerPanelDepth;
            }
            else
            {
                plRubPoker.depth = InsGetMainPanelDepth + 1;
            }

            mRuPokerItem.gameObject.SetActive(true);
        }
    }

    public void NoteShowRubPoker(GameProtocol.RubBegin RubBeginInfo)
    {
        StartRubPoker(RubBeginInfo.rub_card, RubBeginInfo.rub_role_id, RubBeginInfo.end_time);
    }

    public void NoteHideRubPoker()
    {
        if(mRuPokerItem)
        {
            mRuPokerItem.HidePokerInfo();
            mRuPokerItem.gameObject.SetActive(false);
            SetScreenLocked(s_bScreenLocked);
        }
    }
    public void NoteChangePokerBGPos(GameProtocol.RubChangeCardPos newpos)
    {
        // Position updates that arrive while the overlay is not active are dropped.
        if(mRuPokerItem && mRuPokerItem.gameObject.activeInHierarchy)
        {
            mRuPokerItem.ChangeBGPos(newpos);
        }
    }
    #endregion

    private void SetTableStyle()
    {
        // The applied style is cached here, and OnStyleChange compares against it to decide
        // whether to run this method again.
        eumCurTableStyle = TableStyleMgr.Instance.eumCurTableStyle;
        if (TableStyleMgr.Instance.eumCurTableStyle == CfgDef.eumTableStyle.blueStyle)
        {
            txBGV.mainTexture = TextureUtility.GetGameRes("bg_v");
            txTable.mainTexture = TextureUtility.GetGameRes("ui_game_table");
            spBottomPanV.spriteName = "table_side_v";
            // Only Texas has its own logo; OFC, Omaha and every other game type share the Omaha
            // logo of the chosen colour.
            if (mRoomOption.game_type == GameType.GAME_TEXAS)
            {
                goLogo.spriteName = "logo_table_1";
            }
            else if (mRoomOption.game_type == GameType.GAME_OFC)
            {
                goLogo.spriteName = "omaha_logo"; ;
            }
            else if (mRoomOption.game_type == GameType.GAME_OMAHA)
            {
                goLogo.spriteName = "omaha_logo";
            }
            else
            {
                goLogo.spriteName = "omaha_logo";
            }

            spMeua.color = mColorBlueStyle;
            spRoomInfo.color = mColorBlueStyle;
            spTips.color = mColorBlueStyle;
            spReview.color = mColorBlueStyle;
        }
        else if (TableStyleMgr.Instance.eumCurTableStyle == CfgDef.eumTableStyle.greenStyle)
        {
            txBGV.mainTexture = TextureUtility.GetGameRes("bg_v_green");
            txTable.mainTexture = TextureUtility.GetGameRes("ui_game_greentable");
            spBottomPanV.spriteName = "table_side_v_green";
            if (mRoomOption.game_type == GameType.GAME_TEXAS)
            {
                goLogo.spriteName = "logo_table_green";
            }
            else if (mRoomOption.game_type == GameType.GAME_OFC)
            {
                goLogo.spriteName = "omaha_logo_green"; ;
            }
            else if (mRoomOption.game_type == GameType.GAME_OMAHA)
            {
                goLogo.spriteName = "omaha_logo_green";
            }
            else
            {
                goLogo.spriteName = "omaha_logo_green";
            }

            spMeua.color = mColorGreenStyle;
            spRoomInfo.color = mColorGreenStyle;
            spTips.color = mColorGreenStyle;
            spReview.color = mColorGreenStyle;
        }

        // The "e_" prefix is added to whatever logo name the branches above chose, so each
        // language other than 1 needs its own prefixed sprite.
        if(LoginMgr.LanguageID != 1)
        {
            goLogo.spriteName = "e_" + goLogo.spriteName;
        }


        // Card backs are refreshed for the main role item as well as each seat item.
        for (int i = 0; i < arrPlayerItem.Length; i++)
        {
            arrPlayerItem[i].ChanrePokerBackStyle(eumCurTableStyle);
        }
        mMainRoleItem.ChanrePokerBackStyle(eumCurTableStyle);
    }

    private void SetPokerStyle()
    {
        eumCurPokerStyle = TableStyleMgr.Instance.eumCurPokerStyle;
        // With zero seat items the method returns after recording the style, so the main role and
        // community cards keep their current faces.
        if (arrPlayerItem.Length == 0)
        {
            return;
        }
        UIAtlas atlaspokersCur = GetCurPokersAtls();
        for (int i = 0; i < arrPlayerItem.Length; i++)
        {
            arrPlayerItem[i].ChanrePokerStyle(eumCurPokerStyle, atlaspokersCur);
        }
        mMainRoleItem.ChanrePokerStyle(eumCurPokerStyle, atlaspokersCur);
        mCommunityPockers.ChanrePokerStyle(eumCurPokerStyle, atlaspokersCur);
    }

    public void OpenmTableSetUI()
    {
        UIGameSet.OpenGameSetUI();
    }

    public void OnStyleChange()
    {
        bool Changeinfo = false;
        
        // Table and card styles are checked separately, so a change to one does not redraw the
        // other.
        if (eumCurTableStyle != TableStyleMgr.Instance.eumCurTableStyle)
        {
            SetTableStyle();
            Changeinfo = true;
        }

        if (eumCurPokerStyle != TableStyleMgr.Instance.eumCurPokerStyle)
        {
            SetPokerStyle();
            Changeinfo = true;
        }

        // The review is refreshed once, even when both styles changed.
        if(Changeinfo)
        {
            mReview.RushReview();
        }
    }

    public UIAtlas GetCurPokersAtls()
    {
        // greenStyle and any style not listed here use the default atlas; ColorStyle1 and
        // ColorStyle2 select their own atlases.
        UIAtlas atlaspokersCur = atlaspokers;
        if (eumCurPokerStyle == CfgDef.eumPokerStyle.greenStyle)
        {
            atlaspokersCur = atlaspokers;
        }
        else if (eumCurPokerStyle == CfgDef.eumPokerStyle.ColorStyle1)
        {
            atlaspokersCur = atlaspokers1;
        }
        else if (eumCurPokerStyle == CfgDef.eumPokerStyle.ColorStyle2)
        {
            atlaspokersCur = atlaspokers2;
        }
        return atlaspokersCur;
    }

    /// <summary>
    /// Builds up to three animation phases from the config and starts them all in this call, each
    /// with its own cloned objects. Phases one and two need both a start and an end frame above
    /// zero, while phase three needs only a start and gets an end of -1. ResourceB and MoveObj are
    /// destroyed at the end, so callers must not use them afterwards.
    /// </summary>
    private void MoveNewAction(Vector3 fScale,GameObject ResourceB,CfgDef.CFG_Action conf,GameObject MoveObj,Vector3 endpos)
    {
        if(conf.m_Start1 > 0 && conf.m_End1 > 0)
        {
            CfgDef.ActionInfo Info = new CfgDef.ActionInfo();
            Info.m_Frame = conf.m_Frame1;
            Info.m_Start = conf.m_Start1;
            Info.m_End   = conf.m_End1;
            Info.m_SS    = conf.m_SS1;
            Info.m_SE    = conf.m_SE1;
            Info.m_Time  = 0;

            DoShowAni(ResourceB, MoveObj, Info,endpos);
        }

        if (conf.m_Start2 > 0 && conf.m_End2 > 0)
        {
            CfgDef.ActionInfo Info = new CfgDef.ActionInfo();
            Info.m_Frame = conf.m_Frame2;
            Info.m_Start = conf.m_Start2;
            Info.m_End   = conf.m_End2;
            Info.m_SS    = conf.m_SS2;
            Info.m_SE    = conf.m_SE2;
            Info.m_Time  = conf.m_Time2;

            // Only the second phase is started with bMove, so only it receives endpos as a target
            // position.
            DoShowAni(ResourceB, MoveObj, Info,endpos, true);
        }

        if (conf.m_Start3 > 0)
        {
            CfgDef.ActionInfo Info = new CfgDef.ActionInfo();
            Info.m_Frame = conf.m_Frame3;
            Info.m_Start = conf.m_Start3;
            Info.m_End = -1;
            Info.m_SS = conf.m_SS3;
            Info.m_SE = conf.m_SE3;
            Info.m_Time = conf.m_Time3;

            // The source object is moved to endpos first, so the third phase's clone starts where
            // the moving phase ends.
            MoveObj.transform.localPosition = endpos;
            DoShowAni(ResourceB, MoveObj, Info, endpos);
        }

        ResourceB.SetActive(false);
        GameObject.Destroy(ResourceB);

        MoveObj.SetActive(false);
        GameObject.Destroy(MoveObj);
    }
    /// <summary>
    /// Clones the resource object to supply a UIAtlas, and clones MoveObj under the same parent
    /// with the same transform to show it through its UISprite. If either component is missing,
    /// every clone made so far is destroyed and nothing plays. The PokerAction then holds the
    /// resource clone in GoDestoty.
    /// </summary>
    private void DoShowAni(GameObject goDestory, GameObject MoveObj, CfgDef.ActionInfo conf,Vector3 endpos,bool bMove = false)
    {
        GameObject newGo = GameObject.Instantiate(goDestory);
        UIAtlas atlas = newGo.GetComponentInChildren<UIAtlas>();

        if (atlas == null)
        {
            newGo.SetActive(false);
            GameObject.Destroy(newGo);
            return;
        }

        GameObject newMoveObj = GameObject.Instantiate(MoveObj);
        newMoveObj.transform.parent = MoveObj.transform.parent.transform;
        newMoveObj.transform.localPosition = MoveObj.transform.localPosition;
        newMoveObj.transform.localRotation = MoveObj.transform.localRotation;
        newMoveObj.transform.localScale = MoveObj.transform.localScale;
        UISprite sp = newMoveObj.GetComponent<UISprite>();
        if (sp == null)
        {
            newGo.SetActive(false);
            GameObject.Destroy(newGo);

            newMoveObj.SetActive(false);
            GameObject.Destroy(newMoveObj);
            return;
        }
        
            sp.atlas = atlas;
            // Each animation starts on the sprite named "1" in the cloned atlas.
            sp.spriteName = "1";

        PokerAction act = newMoveObj.GetComponent<PokerAction>();
        // A PokerAction is added only when the cloned object lacks one, so a copy that already has
        // one keeps its own settings apart from those set below.
        if (act == null)
        {
            act = newMoveObj.AddComponent<PokerAction>();
        }
        if(act != null)
        {
            act.Framerate = conf.m_Frame;
            act.iStart = conf.m_Start;
            act.iEnd = conf.m_End;
            act.fStartScale = conf.m_SS;
            act.fEndScale = conf.m_SE;
            act.GoDestoty = newGo;
            act.fStart = conf.m_Time;
            if (bMove)
            {
                act.v3EndPos = endpos;
            }
            act.Play(bMove);
        }
        else
        {
            newGo.SetActive(false);
            GameObject.Destroy(newGo);

            newMoveObj.SetActive(false);
            GameObject.Destroy(newMoveObj);
        }
    }

    /// <summary>
    /// Groups one set of layout anchors for the table's widgets, with a Vector2 for each element
    /// and colours for the pot, room info and logo.
    /// </summary>
    public struct stPosHV
    {
        public Vector2 vMainPlayer;
        public Vector2 vSpeaker;
        public Vector2 vRecord;
        public Vector2 vExpression;
        public Vector2 vStraddle;
        public Vector2 vDelay;
        public Vector2 vPot;
        public Vector2 vMainPot;
        public Vector2 vBasePot;
        public Vector2 vRoomName;
        public Vector2 vDeskInfo;
        public Vector2 vBlindInfo;
        public Vector2 vPublicCard;
        public Vector2 vPublicCardScale;
        public Color colorPot;
        public Color colorRoomInfo;
        public Color colorLogo;

        public Vector2 vLogo;
        public Vector2 vMainPlayerChip;
        public Vector2 vInsurance;
        public Vector2 vIsTips;
        public Vector2 vCheckNextPoker;
        public Vector2 vWhoWangCheck;
    }

    public delegate void DelegateOnPotShowEnd();

    /// <summary>
    /// Sets the buy-chips confirm button text, checking states in order: no money, then an apply
    /// request, then the default confirm text.
    /// </summary>
    private void RushSendBtnStatus()
    {
        // Any running countdown is cancelled first, so calling this method again never stacks a
        // second repeating invoke.
        CancelInvoke("RushBuyBetCD");
        if (isNoMoney)
        {
            lbBtnSureText.text = StringUtility.Localize(10000141, "购买金币");
        }
        else if (isNoteCreate)
        {
            lbBtnSureText.text = StringUtility.Localize(10000142, "申请");
            // The countdown lasts 10 time units after iLastAddBetTime: with a last add at 100 and
            // server time 104, the text ends in "6s" and RushBuyBetCD is then called every second,
            // starting one second later.
            bool bAddCountDown = (iLastAddBetTime + 10 > ServerTime.Instance.CurServerTime);
            if (bAddCountDown)
            {
                InvokeRepeating("RushBuyBetCD", 1, 1.0f);
                lbBtnSureText.text = StringUtility.Localize(20000256, "倒计时：") + (iLastAddBetTime + 10 - ServerTime.Instance.CurServerTime) + "s";
            }
        }
        else
        {
            lbBtnSureText.text = StringUtility.Localize(10000085, "确定");
        }
    }

    public void RushBuyBetCD()
    {
        if (iLastAddBetTime + 10 > ServerTime.Instance.CurServerTime)//>0&&<10
        {
            lbBtnSureText.text = StringUtility.Localize(20000256, "倒计时：") + (iLastAddBetTime + 10 - ServerTime.Instance.CurServerTime) + "s";
        }
        else
        {
            // When the window has passed, the repeating call stops itself and OnBuyBetChange
            // redraws the button.
            CancelInvoke("RushBuyBetCD");
            OnBuyBetChange();
        }


    }
    /// <summary>
    /// Refreshes the quick raise buttons on the panel that matches the current layout, and only
    /// when that panel is active and it is the main role's turn to act.
    /// </summary>
    public void NoteChangeAdd()
    {
        if(s_bScreenH)
        {
            if (mPlayeRiseInfo.isActiveAndEnabled && RoomMgr.Instance.isMainRoleOper())
            {
                mPlayeRiseInfo.ChangeQuickBtnInfo(s_bScreenH);
            }
        }
        else
        {
            if (mPlayeRiseInfoV.isActiveAndEnabled && RoomMgr.Instance.isMainRoleOper())
            {
                mPlayeRiseInfoV.ChangeQuickBtnInfo(s_bScreenH);
            }
        }
    }
}
