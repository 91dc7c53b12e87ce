/*
 * Drives the in-room profile panel that shows another player's details, or the local player's own.
 * ShowOtherInfo fills in the name, remark, city, signature and poker statistics from a
 * RoleBaseInfo and a RoleExploits, then aligns the stats block. It then calls RushBtnsStatus and,
 * depending on whether the role is the local player, either ShowAction or ShowShopInfo. The
 * room-management, expression, voice, listen and remark handlers all act on mroleinfoinroom, which
 * must be set before ShowOtherInfo runs, or that method returns without changing anything. Ban
 * requests OR one bit into the target's current ban mask: 1 for kick, 2 for sit-down and 4 for
 * chat. Several callbacks are reached by method-name strings given to dialogs, ActionItem and
 * Invoke, so renaming them breaks those links.
 */
using UnityEngine;
using GameProtocol;
using System;
using System.Collections.Generic;

public class OtherRoleInfo : MonoBehaviour
{
    public UISprite spHead;
    public UISprite spSex;
    public UILabel lbPlayerName1;
    public UILabel lbPlayerID;
    public UILabel lbPlayerName2;
    public UILabel lbCity;
    public UILabel lbDesc;
    public int mPlayerPostionID = -1;
    public UIButton btnKickOut;
    public UIButton btnChangeMaxBuy;
    public UIButton btnLimitSitDown;
    public UIButton btnLimitChat;
    public UILabel lbKickOut;
    public UILabel lbChangeMaxBuy;
    public UILabel lbLimitSitDown;
    public UILabel lbLimitChat;
    /// <summary>
    /// Label colours for the management actions: cDisAble dims a label when the action is not
    /// permitted or already applied, and cEnable marks it usable.
    /// </summary>
    public Color cDisAble = new Color(73 / 255f, 102f / 255f, 137f / 255f);
    public Color cEnable = new Color(21f / 255f, 26f / 255f, 37f / 255f);

    public UIButton btnPlayLastVoices;
    public UISpriteAnimation spAni;
    public UISprite spVoice;
    public UISprite spBListen;
    public UISprite spTag;
    /// <summary>
    /// Mirrors the listen toggle for the shown player. SetListenStatus sets it and
    /// OnClickSoundListen flips it; true is drawn with the dotlisten sprite.
    /// </summary>
    private bool bMask = false;
    //---------------------bottom info----------
    public UILabel lbTG;
    public UILabel lbTH;
    public UILabel lbVPIP;
    public UILabel lbWR;

    //-----dis----
    public UILabel lbTGDis;
    public UILabel lbTHDis;
    public UILabel lbVPIPDis;
    public UILabel lbWRDis;

    /// <summary>
    /// Container of the stats block. ShowOtherInfo moves it horizontally so that the caption and
    /// value columns sit centred against each other.
    /// </summary>
    public GameObject goBaseInfo;
    public UILabel lbWG;
    public UILabel lbR100;
    public UILabel lbTB;
    public UILabel lbAB;
    public UILabel lbTR;
    public UILabel lbAR;
    public UILabel lbPFR;
    public UILabel lbAF;
    public UILabel lb3Bet;
    public UILabel lbCBet;

    //----------
    public GameObject goBtns;
    /// <summary>
    /// Room record of the player being shown. Its id, ban mask, name, position, maxbuy and total
    /// feed every request this panel sends.
    /// </summary>
    public RoleInfoInRoom mroleinfoinroom;
    /// <summary>
    /// Seat of the shown player, saved by RushBtnsStatus. The kick and sit-down handlers read its
    /// roleStatus to ask for confirmation when that player is all-in.
    /// </summary>
    public PosInfo mposinfo = null;
    public bool isAllIn = false;
    public GameObject goAction;
    public GameObject goShopInfo;
    public UILabel lb_Money;
    public UILabel lb_Jewel;
    public UILabel lb_VIPTag;
    public UISprite ls_VIPIcon;
    public GameObject goMask;
    public GameObject goLbMask;

    public UIPortraitComponent Portrait;//player Icon

    //---备注信息
    private string mstrRemark;
    /// <summary>
    /// The remark text and tag of the shown player are cached here and passed back into the remark
    /// input dialog by OnClickChangeName.
    /// </summary>
    private CfgDef.RemarkTagType mtag;

    /// <summary>
    /// On Android the hardware back key arrives as KeyCode.Escape. It hides the panel and resets
    /// the portrait, and the reset runs on every press, even when the panel is already hidden.
    /// </summary>
    public void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (this.gameObject.activeInHierarchy)
                {
                    this.gameObject.SetActive(false);
                }
                Portrait.setDefault();
            }
        }
    }

    /// <summary>
    /// 显示其他玩家信息
    /// </summary>
    /// <param name="mRole"></param>
    /// <param name="re"></param>
    /// <param name="isSitDown">有没有坐下</param>
    public void ShowOtherInfo(RoleBaseInfo mRole, RoleExploits re, bool isSitDown, PosInfo mpos)
    {
        // Missing role data or a missing room record leaves the panel exactly as it was.
        if (null == mRole)
            return;
        if (mroleinfoinroom == null)
        {
            return;
        }

        bool isSelf = false;
        if (mRole.roleid == AvatarUtility.GetPlayerID())
        {
            isSelf = true;
        }
        // The local player sees no management buttons, masks or listen toggle. For anyone else,
        // the buttons appear only when the local player created the room.
        if (isSelf)
        {
            goBtns.SetActive(false);
            goMask.SetActive(false);
            goLbMask.SetActive(false);
            spBListen.gameObject.SetActive(false);
        }
        else
        {
            if (AvatarUtility.MainRoleIsCreater())
            {
                //buttondisplay
                goBtns.SetActive(true);
            }
            else
            {
                //buttondisplay
                goBtns.SetActive(false);
            }
            goMask.SetActive(true);
            goLbMask.SetActive(true);
            spBListen.gameObject.SetActive(true);

            // The listen state is looked up by the current room id and the shown role id.
            bool bSelected = Singleton<FriendMgr>.Instance.GetCanListenPlayerSound(Singleton<RoomMgr>.Instance.CurrentRoomid, mRole.roleid);
            SetListenStatus(bSelected);
        }


        if (null != Portrait)
        {
            Portrait.SetPortrait(mRole.icon, true);
        }

        mstrRemark = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(mRole.roleid);
        // Only a null remark selects the placeholder text; an empty string still counts as a
        // remark and is shown after the caption.
        if (mstrRemark != null)
        {
            lbPlayerName1.text = mRole.name;
            lbPlayerName2.text = string.Format(StringUtility.Localize(30030099, "备注：{0}"), mstrRemark);
        }
        else
        {
            lbPlayerName1.text = mRole.name;
            lbPlayerName2.text = StringUtility.Localize(50010006, "备注：无");
        }

        SetTagShowStatus(mRole.roleid);
        if (null != spSex)
        {
            if (TagDef.isLimit && !TagDef.isTestInLimit)
            {
                spSex.gameObject.SetActive(false);
            }
            else
            {
                spSex.gameObject.SetActive(true);
                spSex.spriteName = mRole.sex ? "male" : "female";

                // The sex icon sits 20 units right of the name's printed width, so the name text
                // must be assigned first, as it is above. Example: a name at x 0 printing 150 wide
                // puts the icon at x 170.
                float nameWidth = lbPlayerName1.printedSize.x;
                spSex.transform.localPosition = new Vector3(lbPlayerName1.transform.localPosition.x + nameWidth + 20, spSex.transform.localPosition.y, spSex.transform.localPosition.z);
            }
        }

        if (mRole.roleid == AvatarUtility.GetPlayerID())
        {
            btnPlayLastVoices.gameObject.SetActive(false);
        }
        else
        {
            btnPlayLastVoices.gameObject.SetActive(true);
            // The replay button is clickable only when RoomMgr holds a recorded clip for this
            // role.
            if (Singleton<RoomMgr>.Instance.GetPeopleLastVoicse(mRole.roleid) != null)
            {
                btnPlayLastVoices.isEnabled = true;
            }
            else
            {
                btnPlayLastVoices.isEnabled = false;
            }

        }
        // Any playback animation left from an earlier opening is stopped, and the voice sprite
        // goes back to its idle frame.
        if (null != spAni)
        {
            spAni.enabled = false;
        }
        if (null != spVoice)
        {
            spVoice.spriteName = "game_talk_vol3";
        }

        lbPlayerID.text = "ID:" + mRole.roleid.ToString();

        //城市
        if (Singleton<ConfCity>.Instance.GetCityItem(mRole.city) != null)
        {
            //城市
            lbCity.text = Singleton<ConfCity>.Instance.GetCityName(mRole.city);
        }
        else
        {
            //城市
            lbCity.text = StringUtility.Localize(20000289, "未知");
        }

        if (mRole.desc.Length > 0)
        {
            lbDesc.text = StringUtility.Localize(10000161, "签名：") + mRole.desc;
        }
        else
        {
            lbDesc.text = StringUtility.Localize(10000161, "签名：") + StringUtility.Localize(20000290, "无");
        }

        // Without exploits data, every statistic shows a dash.
        if (re != null)
        {
            lbTG.text = re.tg.ToString();
            lbTH.text = re.th.ToString();

            // Zero hands shows a dash instead of dividing by zero.
            if (re.th == 0)
            {
                lbVPIP.text = "-";
            }
            else
            {

                // Integer percentage, truncated: vph 27 out of th 90 gives 2700 / 90 = 30, shown
                // as 30% and coloured by its VPIP band.
                int vpip = re.vph * 100 / re.th;
                lbVPIP.text = string.Format("{0}%", vpip);
                lbVPIP.color = UIAnalysisStyle.eVPIPColor[(int)UIAnalysisStyle.AnalysisVPIP(vpip)];
            }
            if (re.vph == 0)
            {
                lbWR.text = "-";
            }
            else
            {
                // Float division rounded to a whole percent: wh 10 and vph 27 give 37.04, shown as
                // 37%.
                lbWR.text = string.Format("{0:f0}%", (re.wh / (float)re.vph) * 100);
            }


            int iPlayerVip = AvatarUtility.GetPlayerVip();
            // Viewers whose VIP value is 201 or lower see dashes for every advanced statistic;
            // only higher values reveal them.
            if (iPlayerVip <= 201)
            {
                lbWG.text = "-";
                lbR100.text = "-";
                lbTB.text = "-";
                lbAB.text = "-";
                lbTR.text = "-";
                lbAR.text = "-";
                lbPFR.text = "-";
                lbAF.text = "-";
                lb3Bet.text = "-";
                lbCBet.text = "-";
            }
            else
            {
                //人局数
                lbWG.text = re.wg.ToString();

                //盈亏100手
                if (re.th < 100)
                {
                    lbR100.text = "-";
                }
                else
                {
                    // Integer result per 100 hands, prefixed with + only when the total is
                    // positive: tr -350 over th 200 gives -35000 / 200 = -175, while tr 350 would
                    // show +175.
                    lbR100.text = ((re.tr > 0) ? "+" : string.Empty) + (re.tr * 100 / re.th).ToString();
                    lbR100.color = UIAnalysis.GetScoreNumDisplayColor(re.tr);
                }

                //投入盈亏
                lbTB.text = re.tb.ToString();

                //平局投入盈亏
                if (re.tg == 0)
                {
                    lbAB.text = "-";
                }
                else
                {
                    // Integer division: tb 1000 over tg 3 shows 333.
                    lbAB.text = (re.tb / re.tg).ToString();
                }

                //总盈亏
                lbTR.text = ((re.tr > 0) ? "+" : string.Empty) + re.tr.ToString();
                lbTR.color = UIAnalysis.GetScoreNumDisplayColor(re.tr);

                //平均盈亏
                if (re.tg == 0)
                {
                    lbAR.text = "-";
                }
                else
                {
                    // Integer division truncates toward zero, so tr 5 over tg 6 shows 0 with no
                    // plus sign, and tr -7 over tg 6 shows -1.
                    lbAR.text = ((re.tr / re.tg > 0) ? "+" : string.Empty) + (re.tr / re.tg).ToString();
                    lbAR.color = UIAnalysis.GetScoreNumDisplayColor(re.tr / re.tg);
                }

                //翻牌前参与率
                if (re.th == 0)
                {
                    lbPFR.text = "-";

                }
                else
                {
                    // vpip is recomputed here because the PFR colour band depends on both rates.
                    // For example, th 90, vph 27 and pbh 18 give vpip 30 and pfr 20, shown without
                    // a percent sign.
                    int vpip = re.vph * 100 / re.th;
                    int pfr = re.pbh * 100 / re.th;
                    lbPFR.text = string.Format("{0}", pfr);
                    lbPFR.color = UIAnalysisStyle.ePFRColor[(int)UIAnalysisStyle.AnalysisPFR(pfr, vpip)];
                }

                //激进因子
                if (re.cn == 0)
                {
                    lbAF.text = "-";
                }
                else
                {
                    // Bets plus raises divided by calls: bn 7, rn 3 and cn 4 give 2.5, shown with
                    // one decimal.
                    float af = (float)(re.bn + re.rn) / re.cn;
                    lbAF.text = string.Format("{0:f1}", af);
                    lbAF.color = UIAnalysisStyle.eAFColor[(int)UIAnalysisStyle.AnalysisAF(af)];
                }

                //翻牌前3Bet率
                if (re.nth == 0)
                {
                    lb3Bet.text = "-";
                }
                else
                {
                    // The rate is kept to one decimal by GetFloatKeepOneDecimals. A result of 0 or
                    // below shows a dash instead of 0.
                    float f = AvatarUtility.GetFloatKeepOneDecimals((re.prbh * 100f) / re.nth);
                    if (f <= 0)
                    {
                        lb3Bet.text = "-";
                    }
                    else
                    {
                        lb3Bet.text = f.ToString();
                        lb3Bet.color = UIAnalysisStyle.ThreeBetColor[UIAnalysisStyle.Analysis3Bet(f)];
                    }
                }

                //翻牌CBet率
                if (re.pfbh == 0)
                {
                    lbCBet.text = "-";
                }
                else
                {
                    // Same rule for continuation bets: fcbh 3 over pfbh 8 gives 37.5.
                    float f = AvatarUtility.GetFloatKeepOneDecimals(re.fcbh * 100f / re.pfbh);
                    if (f <= 0)
                    {
                        lbCBet.text = "-";
                    }
                    else
                    {
                        lbCBet.text = f.ToString();
                        lbCBet.color = UIAnalysisStyle.CBetColor[UIAnalysisStyle.AnalysisCBet(f)];
                    }
                }

            }
        }

        else
        {
            lbTG.text = "-";
            lbTH.text = "-";
            lbVPIP.text = "-";
            lbWR.text = "-";

            lbWG.text = "-";
            lbR100.text = "-";
            lbTB.text = "-";
            lbAB.text = "-";
            lbTR.text = "-";
            lbAR.text = "-";
            lbPFR.text = "-";
            lbAF.text = "-";
            lb3Bet.text = "-";
            lbCBet.text = "-";

        }

        //重新对齐
        {
            //数据统计的对齐
            float fDisLegthMax = lbTGDis.printedSize.x;
            // Each column uses the label with the widest printed text, plus that same label's
            // unused width to the right of its text. The caption column is handled here and the
            // value column below.
            float fDisRightMax = lbTGDis.width - fDisLegthMax;
            if (lbTHDis.printedSize.x > fDisLegthMax)
            {
                fDisLegthMax = lbTHDis.printedSize.x;
                fDisRightMax = lbTHDis.width - fDisLegthMax;
            }
            if (lbVPIPDis.printedSize.x > fDisLegthMax)
            {
                fDisLegthMax = lbVPIPDis.printedSize.x;
                fDisRightMax = lbVPIPDis.width - fDisLegthMax;
            }
            if (lbWRDis.printedSize.x > fDisLegthMax)
            {
                fDisLegthMax = lbWRDis.printedSize.x;
                fDisRightMax = lbWRDis.width - fDisLegthMax;
            }

            float fLengthMax = lbTG.printedSize.x;
            float fRightMax = lbTG.width - fLengthMax;
            if (lbTH.printedSize.x > fLengthMax)
            {
                fLengthMax = lbTH.printedSize.x;
                fRightMax = lbTH.width - fLengthMax;
            }
            if (lbVPIP.printedSize.x > fLengthMax)
            {
                fLengthMax = lbVPIP.printedSize.x;
                fRightMax = lbVPIP.width - fLengthMax;
            }
            if (lbWR.printedSize.x > fLengthMax)
            {
                fLengthMax = lbWR.printedSize.x;
                fRightMax = lbWR.width - fLengthMax;
            }

            //居中为标准
            float fMiddle = (fRightMax + fDisRightMax) / 2;
            // fMiddle ends as (fRightMax - fDisRightMax) / 2. A value slack of 40 and a caption
            // slack of 10 give 15, which places the block at x 24 + 15 = 39.
            fMiddle -= fDisRightMax;
            goBaseInfo.transform.localPosition = new Vector3(24 + fMiddle, goBaseInfo.transform.localPosition.y, goBaseInfo.transform.localPosition.z);
        }


        //-----------------
        RushBtnsStatus(mpos);
        // The local player sees gold, jewels and VIP info. Everyone else gets the expression list,
        // built enabled or disabled according to isSitDown.
        if (!isSelf)
        {
            goAction.SetActive(true);
            goShopInfo.SetActive(false);
            ShowAction(isSitDown);
        }
        else
        {
            goAction.SetActive(false);
            goShopInfo.SetActive(true);
            ShowShopInfo();
        }
    }

    public void RushBtnsStatus(PosInfo mpos)
    {
        // The seat is saved before either early return, so the all-in confirmation still works
        // when no permission row exists.
        mposinfo = mpos; //保存下需要踢掉玩家的位置

        int sb = Singleton<RoomMgr>.Instance.GetSmallBlind();
        // Permissions come from config keyed by the room's small blind. Without a row, every
        // button keeps its previous state.
        CfgDef.CFG_Promission tPri = Singleton<ConfPromission>.Instance.GetPromission(sb);
        if (tPri == null)
            return;

        // Only the room creator gets button updates.
        if (AvatarUtility.MainRoleIsCreater() == false)
            return;

        //踢人
        if (btnKickOut)
        {
            // The kick, sit-down and chat buttons start hidden; the permission checks below show
            // them again.
            btnKickOut.gameObject.SetActive(false);
        }

        //设置最大购买
        if (btnChangeMaxBuy)
        {
            // The max-buy button is shown exactly when the permission allows it.
            btnChangeMaxBuy.gameObject.SetActive(tPri.m_bSetMaxBuy);

            if (tPri.m_bSetMaxBuy == true)
            {
                lbChangeMaxBuy.color = cEnable;
            }
            else
            {
                lbChangeMaxBuy.color = cDisAble;
            }
        }

        //禁止入座
        if (btnLimitSitDown)
        {
            btnLimitSitDown.gameObject.SetActive(false);
        }

        //禁止发言
        if (btnLimitChat)
        {
            btnLimitChat.gameObject.SetActive(false);
        }

        //踢人
        if (tPri.m_bKick == true)
        {
            // A ban of 0, or a mask without bit 1, shows the button. If bit 1 is already set, the
            // button is hidden and the label dimmed; for example, ban 5 hides kick.
            if (mroleinfoinroom.ban == 0)
            {
                btnKickOut.gameObject.SetActive(true);
                lbKickOut.color = cEnable;
            }
            else if ((mroleinfoinroom.ban & 1) > 0)
            {
                btnKickOut.gameObject.SetActive(false);
                lbKickOut.color = cDisAble;
            }
            else
            {

                btnKickOut.gameObject.SetActive(true);
                lbKickOut.color = cEnable;
            }
        }
        else
        {
            // Without permission, the button stays hidden from above and only its label dims.
            lbKickOut.color = cDisAble;
        }

        //禁止入座
        if (tPri.m_bBanSitdown == true)
        {
            // Same pattern with bit 2: ban 6 hides the sit-down button, while ban 4 shows it.
            if (mroleinfoinroom.ban == 0)
            {
                btnLimitSitDown.gameObject.SetActive(true);
                lbLimitSitDown.color = cEnable;
            }
            else if ((mroleinfoinroom.ban & 2) > 0)
            {
                btnLimitSitDown.gameObject.SetActive(false);
                lbLimitSitDown.color = cDisAble;
            }
            else
            {

                btnLimitSitDown.gameObject.SetActive(true);
                lbLimitSitDown.color = cEnable;
            }
        }
        else
        {
            lbLimitSitDown.color = cDisAble;
        }

        //禁止发言
        if (tPri.m_bBanSpeak == true)
        {
            // Same pattern with bit 4 for chat: ban 4 hides it, while ban 3 shows it.
            if (mroleinfoinroom.ban == 0)
            {
                btnLimitChat.gameObject.SetActive(true);
                lbLimitChat.color = cEnable;
            }
            else if ((mroleinfoinroom.ban & 4) > 0)
            {
                btnLimitChat.gameObject.SetActive(false);
                lbLimitChat.color = cDisAble;
            }
            else
            {

                btnLimitChat.gameObject.SetActive(true);
                lbLimitChat.color = cEnable;
            }
        }
        else
        {
            lbLimitChat.color = cDisAble;
        }
    }

    public void OnClickKickOut()
    {
        // An all-in target gets a confirmation first, and the dialog calls OnSureKickOut by name.
        if (mposinfo != null && mposinfo.roleStatus == RoleStatus.RoleStatus_Allin)
        {
            UIMessageBox.ShowMessage(StringUtility.Localize(20000020, "提示"),
                                StringUtility.Localize(20000219, "玩家将在本局结束后离开房间，是否确定？"),
                                                this.gameObject, "OnSureKickOut");

        }
        else
        {
            InsertBlackList_Req req = new InsertBlackList_Req();
            req.roleid = mroleinfoinroom.id;
            // Existing ban bits are kept, so ban 4 becomes 5. A wait block covers the UI while the
            // request is sent.
            req.ban = mroleinfoinroom.ban | 1;
            UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8f, true, false, true);
            NetUtility.Send(req, Singleton<RoomMgr>.Instance.CurrentRoomid,
                                1,
                                string.Empty);
        }
    }

    public void OnSureKickOut(UIMessageBox.Message result)
    {
        // Only an ok result sends the kick; any other result drops it.
        if (result.result == UIMessageBox.eResult.ok)
        {
            InsertBlackList_Req req = new InsertBlackList_Req();
            req.roleid = mroleinfoinroom.id;
            req.ban = mroleinfoinroom.ban | 1;
            UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8f, true, false, true);
            NetUtility.Send(req, Singleton<RoomMgr>.Instance.CurrentRoomid,
                                1,
                                string.Empty);
        }
    }

    public void OnClickSetMaxBuy()
    {
        // Builds a change-max-buy task from the target's current maxbuy and total, then opens the
        // slider with the room's minimum buy.
        CfgDef.CreaterTask curTask = new CfgDef.CreaterTask();


        curTask.m_iRoomID = Singleton<RoomMgr>.Instance.CurrentRoomid;
        curTask.m_iTaskType = (int)CfgDef.TaskType.TASK_TYPE_CHANGE_ROLEMAXBUY;
        curTask.m_iRoleID = mroleinfoinroom.id;
        curTask.m_strRoleName = string.Empty;
        curTask.m_iApplyMax = -1;
        curTask.m_iCurMax = mroleinfoinroom.maxbuy;
        curTask.m_iCurBuy = mroleinfoinroom.total;
        curTask.m_iResult = 0;

        int minValue = Singleton<PlayerMain>.Instance.GetRoomMinBuyByRoomid(curTask.m_iRoomID);
        UIMessageSlider.ShowSlider(curTask, null, null, minValue);
    }

    public void OnClickLimitSitDown()
    {
        // As with kicking, an all-in target gets a confirmation, routed to OnSureLimitSitDown.
        if (mposinfo != null && mposinfo.roleStatus == RoleStatus.RoleStatus_Allin)
        {
            UIMessageBox.ShowMessage(StringUtility.Localize(20000020, "提示"),
                                StringUtility.Localize(20000220, "玩家将在本局结束后离开座位，是否确定？"), this.gameObject,
                                                "OnSureLimitSitDown");
        }
        else
        {
            InsertBlackList_Req req = new InsertBlackList_Req();
            req.roleid = mroleinfoinroom.id;
            // Adds bit 2 to the current mask, so ban 1 becomes 3.
            req.ban = mroleinfoinroom.ban | 2;
            UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8f, true, false, true);
            NetUtility.Send(req, Singleton<RoomMgr>.Instance.CurrentRoomid,
                                1,
                                string.Empty);
        }
    }

    public void OnSureLimitSitDown(UIMessageBox.Message result)
    {
        // Only an ok result sends the sit-down ban.
        if (result.result == UIMessageBox.eResult.ok)
        {
            InsertBlackList_Req req = new InsertBlackList_Req();
            req.roleid = mroleinfoinroom.id;
            req.ban = mroleinfoinroom.ban | 2;

            UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8f, true, false, true);
            NetUtility.Send(req, Singleton<RoomMgr>.Instance.CurrentRoomid,
                                1,
                                string.Empty);
        }
    }

    /// <summary>
    /// The chat ban has no all-in confirmation and sends at once with bit 4 added, so ban 2 becomes
    /// 6.
    /// </summary>
    public void OnClickLimitChat()
    {
        InsertBlackList_Req req = new InsertBlackList_Req();
        req.roleid = mroleinfoinroom.id;
        req.ban = mroleinfoinroom.ban | 4;

        UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8f, true, false, true);
        NetUtility.Send(req, Singleton<RoomMgr>.Instance.CurrentRoomid,
                            1,
                            string.Empty);

    }

    public void OnClickChangeName()
    {
        // Opens the remark input seeded with the cached tag and remark; the dialog calls
        // SendRemarkMsg by name.
        UIMessageInput.ShowInput(this.gameObject, "SendRemarkMsg", mtag, mstrRemark);
    }

    /// <summary>
    /// Stores the new remark in FriendMgr's local list first, then sends SetRemarks_Req with the
    /// same role, text and tag.
    /// </summary>
    public void SendRemarkMsg(GameProtocol.Remarks tRemark)
    {
        UIWaitBlock.ShowUI(StringUtility.Localize(20000129, "修改备注名..."), 8f, true, false, true);
        GameProtocol.Remarks request = new GameProtocol.Remarks();
        request.role_id = mroleinfoinroom.id;
        request.remarks = tRemark.remarks;
        request.tag_id = tRemark.tag_id;
        Singleton<FriendMgr>.Instance.AddLocalList(request);

        GameProtocol.SetRemarks_Req req = new GameProtocol.SetRemarks_Req();
        req.role_id = mroleinfoinroom.id;
        req.remarks = tRemark.remarks;
        req.tag_id = tRemark.tag_id;
        NetUtility.Send(req, -1, 2, string.Empty);
    }

    //-----表情---------
    public GameObject goPreab;
    public UIGrid grPreab;
    public List<GameObject> lstGo;

    /// <summary>
    /// 显示表情列表
    /// </summary>
    /// <param name="isEnable"></param>
    public void ShowAction(bool isEnable = true)
    {
        // Nothing changes when the expression config, template or grid is missing.
        List<CfgDef.CFG_Action> list = Singleton<ConfAction>.Instance.GetExpressionList();
        if (null == list)
            return;

        if (null == goPreab || null == grPreab)
            return;

        // Old items are hidden before Destroy because Unity removes destroyed objects only after
        // the current frame's update.
        foreach (GameObject go in lstGo)
        {
            if (null != go)
            {
                go.SetActive(false);
                MonoBehaviour.Destroy(go);
            }
        }
        lstGo.Clear();

        // The template stays hidden. Each config entry gets a clone under the same parent, named
        // Action_ plus its index, with its click routed to OnChooseAction by name.
        goPreab.gameObject.SetActive(false);
        foreach (CfgDef.CFG_Action conf in list)
        {
            GameObject go = MonoBehaviour.Instantiate(goPreab);
            go.transform.parent = goPreab.transform.parent.transform;
            go.transform.localPosition = goPreab.transform.localPosition;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = goPreab.transform.localScale;
            go.SetActive(true);
            go.name = "Action_" + conf.m_idx.ToString();
            ActionItem mActionItem = go.GetComponent<ActionItem>();
            if (mActionItem == null)
                mActionItem = go.AddComponent<ActionItem>();
            mActionItem.msthod = "OnChooseAction";
            mActionItem.SetInfo(conf, isEnable);

            lstGo.Add(go);
        }
        // The grid lays out the new clones.
        grPreab.Reposition();
    }

    //选择表情
    public void OnChooseAction(CfgDef.CFG_Action conf)
    {
        //发送
        if (mroleinfoinroom != null)
        {
            // Only gold and jewel costs are checked. A shortfall shows the missing currency's name
            // plus a localised suffix and sends nothing.
            bool bCanSend = true;
            string strCostMsg = string.Empty;

            // ITEM_GOLD_ID is checked against gold and ITEM_COIN_ID against jewels, as the labels say.
            if (conf.m_Cost == CfgDef.CFG_Item.ITEM_GOLD_ID)
            {
                if (conf.m_Num > AvatarUtility.GetPlayerGold())
                {
                    bCanSend = false;
                    strCostMsg = StringUtility.Localize(20000118, "金币");
                }
            }
            else if (conf.m_Cost == CfgDef.CFG_Item.ITEM_COIN_ID)
            {
                if (conf.m_Num > AvatarUtility.GetPlayerJewel())
                {
                    bCanSend = false;
                    strCostMsg = StringUtility.Localize(20000119, "钻石");
                }
            }

            if (!bCanSend)
            {
                HUDInfo.ShowErrorMsg(strCostMsg + StringUtility.Localize(20000120, "不足"));
                return;
            }

            // Sends the expression to the target's seat position, closes the panel and lets UIGame
            // show it locally.
            ChatInRoom_Req req = new ChatInRoom_Req();
            req.type = (int)GameProtocol.ChatType.ChatType_Action;
            req.id = conf.m_idx;
            req.topos = mroleinfoinroom.position;
            NetUtility.Send(req,
                            Singleton<RoomMgr>.Instance.CurrentRoomid, 1,
                            string.Empty);

            this.gameObject.SetActive(false);

            UIGame form = UIFormManager.GetForm<UIGame>();
            if (form != null)
            {
                form.OnSendAction(req.id, req.topos);
            }
        }
    }

    //修改备注
    public void UpdateName(int iPlayerID, string strRemark)
    {
        // Updates can arrive for any player; only the one currently shown is applied.
        if (iPlayerID != mroleinfoinroom.id)
            return;

        lbPlayerName1.text = mroleinfoinroom.name;
        lbPlayerName2.text = "备注：" + strRemark;
        mstrRemark = strRemark;

        // The tag is moved again because the new remark text changes its printed width.
        SetTagShowStatus(iPlayerID);
    }

    //播放声音
    public void OnClickOtherRoleSound()
    {
        UIGame form = UIFormManager.GetForm<UIGame>();
        if (form != null)
        {
            byte[] soundbuf = Singleton<RoomMgr>.Instance.GetPeopleLastVoicse(mroleinfoinroom.id);

            if (soundbuf != null)
            {
                // PlayRecordSound returns the clip's run time. A positive value starts the
                // animation and schedules CloceVoiceAni by name after that many seconds.
                int runtime = form.PlayRecordSound(soundbuf);
                if (runtime > 0)
                {
                    if (null != spAni)
                    {
                        spAni.enabled = true;
                        this.Invoke("CloceVoiceAni", runtime);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Runs through Invoke when the clip ends, stopping the animation and restoring the idle voice
    /// sprite.
    /// </summary>
    public void CloceVoiceAni()
    {
        if (null != spAni)
        {
            spAni.enabled = false;
        }
        if (null != spVoice)
        {
            spVoice.spriteName = "game_talk_vol3";
        }
    }

    private void SetListenStatus(bool bCheck)
    {
        bMask = bCheck;
        if (bCheck)
        {
            spBListen.spriteName = "dotlisten";
        }
        else
        {
            spBListen.spriteName = "listen";
        }
    }

    public void OnClickSoundListen()
    {
        // The toggle is flipped first, so bMask already holds the new state: true adds the player
        // to the current room's listen list, and false removes them.
        SetListenStatus(!bMask);
        if (bMask)
        {
            Singleton<FriendMgr>.Instance.AddRoomListenStatus(
                                            Singleton<RoomMgr>.Instance.CurrentRoomid,
                                            mroleinfoinroom.id);
        }
        else
        {
            Singleton<FriendMgr>.Instance.RemoveRoomListenStatus(
                                            Singleton<RoomMgr>.Instance.CurrentRoomid,
                                            mroleinfoinroom.id);
        }
    }

    private void SetTagShowStatus(int iPlayerID)
    {
        if (null != spTag && null != lbPlayerName2)
        {
            // Caches the tag for the remark dialog; REMARK_TAG_TYPE_NONE hides the tag sprite.
            mtag = Singleton<FriendMgr>.Instance.GetRemarkTagByPlayerID(iPlayerID);
            if (mtag == CfgDef.RemarkTagType.REMARK_TAG_TYPE_NONE)
            {
                spTag.gameObject.SetActive(false);
            }
            else
            {
                CfgDef.CFG_RemarkTag remarkTag = Singleton<ConfTagColor>.Instance.GetRemarkTag(mtag);
                if (remarkTag != null)
                {
                    // Config colour channels run 0-255 and are scaled to Unity's 0-1 range. With
                    // no config entry, the sprite keeps its last colour.
                    spTag.color = new Color(remarkTag.m_R / 255f, remarkTag.m_G / 255f, remarkTag.m_B / 255f);
                }

                // The offset is two thirds of the tag width plus the remark text width, so the
                // text must be set first. A tag 30 wide and text 120 wide give 20 + 120 = 140.
                float fTagOffset = (spTag.width* 2 /(float)3) + lbPlayerName2.printedSize.x;
                spTag.transform.localPosition = new Vector3(lbPlayerName2.transform.localPosition.x + fTagOffset,
                                                            spTag.transform.localPosition.y,
                                                            spTag.transform.localPosition.z);
                spTag.gameObject.SetActive(true);
            }
        }
    }


    private void ShowShopInfo()
    {
        //基本信息
        lb_Money.text = AvatarUtility.GetPlayerGold().ToString();
        lb_Jewel.text = AvatarUtility.GetPlayerJewel().ToString();

        //vip信息
        bool bVipCanUse = ClientSwitchUtility.GetSwitch(ClientSwitchType.SWITCH_VIP);
        // The VIP label and icon appear only when the client's VIP switch is on.
        if (bVipCanUse)
        {
            DateTime dt = Singleton<ServerTime>.Instance.GetDateTimeByTime32(AvatarUtility.GetPlayerVip_Data());
            string str = string.Format("　{0:yyyy/MM/dd}", dt);
            // The name comes from the shop item keyed by the VIP value. The expiry date is
            // appended only when PlayerVipChange() returns more than 1.
            lb_VIPTag.text = Singleton<ConfStore>.Instance.GetShopItem(AvatarUtility.GetPlayerVip()).m_Name + (AvatarUtility.PlayerVipChange() > 1 ? str : string.Empty);
            ls_VIPIcon.spriteName = Singleton<ConfVipCardPic>.Instance.GetVipCardPic(AvatarUtility.GetPlayerVip());
            lb_VIPTag.gameObject.SetActive(true);
            ls_VIPIcon.gameObject.SetActive(true);
        }
        else
        {
            lb_VIPTag.gameObject.SetActive(false);
            ls_VIPIcon.gameObject.SetActive(false);
        }
    }

    public void OnClickGameShop()
    {
        // The panel hides before the in-game shop opens on the upper layer.
        this.gameObject.SetActive(false);
        UIFormManager.OpenForm<UIShopInGame>(UILayerType.LATER_UP, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.none,
                                             UIAnchorType.CENTER, true, "UIShopInGame", false, "UIGame");
    }
}
