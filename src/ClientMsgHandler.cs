/*
 * Receives decoded server packets for a card-game client and passes each one to the manager or UI
 * form that owns the affected state. The constructor binds each listed message name to one handler
 * on the network layer's PackHandler. Each handler decodes its typed payload with pack.GetMessage,
 * checks the result code where the message has one, and calls RoomMgr, ClubManager, PlayerMain,
 * FriendMgr, ChatManager or an active form. Room messages name their room through pack.RoomIdx.
 * Club applicant notices and pushed chat history are held back until the club list has loaded, and
 * OnGetClubListRes then replays them.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class ClientMsgHandler
{
    /// <summary>
    /// Read only by the login-queue handlers, which reach the login manager through this reference
    /// instead of through the GameSystem singleton that the other handlers use.
    /// </summary>
    private Client m_client;

    /// <summary>
    /// Applicant and club-operation notices that arrive while ClubManager.isAlreadyGetClubData is
    /// false. OnVerifyJoinClubReq inserts at the front and OnClubOptMsgNotice appends at the back.
    /// OnGetClubListRes replays the list in that order through OnApplyerInfo and then clears it.
    /// </summary>
    private List<ApplyerInfo> bufferApplyerInfo = new List<ApplyerInfo>();
    /// <summary>
    /// The club chat history pushed before the club list has loaded. Only one is kept, so a second
    /// push in that window replaces the first. OnGetClubListRes delivers it and then sets the field
    /// back to null.
    /// </summary>
    private GameProtocol.PushClubChatHistory mPushClubChatHistory;

    /// <summary>
    /// Stores the client, then binds message names to the handler methods below.
    /// </summary>
    public ClientMsgHandler(Client client)
    {
        m_client = client;

        // Without a NetworkManager nothing is registered, so this instance never receives packets;
        // m_client is still set.
        if (Singleton<NetworkManager>.Instance == null)
            return;

        var cmdHandler = Singleton<NetworkManager>.Instance.PackHandler;
        // Each string is the name the PackHandler dispatches on, so it must match the server's
        // message name exactly, letter case included, as in KickCLub_Res. A handler registered
        // under a name that does not match is never called.
        cmdHandler.Register("Login_Res", OnLoginRes);
        cmdHandler.Register("CreateRoom_Res", OnCreateRoomRes);
        cmdHandler.Register("EnterRoom_Res", OnEnterRoomRes);
        cmdHandler.Register("BuyJettons_Res", OnBuyJettonsRes);
        cmdHandler.Register("OperGame_Res", OnOperGameRes);
        cmdHandler.Register("OperGame", OnOperGame);
        cmdHandler.Register("BuyJettons", OnBuyJettons);
        cmdHandler.Register("Deal", OnDeal);
        cmdHandler.Register("OperOption_Res", OnOperOptionRes);
        cmdHandler.Register("OperOption", OnOperOption);
        cmdHandler.Register("HouseOwnerOper_Res", OnHouseOwnerOperRes);
        cmdHandler.Register("HouseOwnerOper", OnHouseOwnerOper);
        cmdHandler.Register("EnterRoom", OnEnterRoom);
        cmdHandler.Register("BroadcastRoomInfo", OnBroadcastRoomInfo);
        cmdHandler.Register("BroadcastSettle", OnBroadcastSettle);
        cmdHandler.Register("SetRoleInfo_Res", OnSetRoleInfoRes);
        cmdHandler.Register("SyncTime_Res", OnSyncTimeRes);
        cmdHandler.Register("GetClubList_Res", OnGetClubListRes);
        cmdHandler.Register("CreateClub_Res", OnCreateClubRes);
        cmdHandler.Register("LookupClub_Res", OnLookupClubRes);
        cmdHandler.Register("ApplyClub_Res", OnApplyClubRes);
        cmdHandler.Register("ApplyClub", OnApplyClub);
        cmdHandler.Register("VerifyJoinClub_Req", OnVerifyJoinClubReq);
        cmdHandler.Register("VerifyJoinClub", OnVerifyJoinClub);
        cmdHandler.Register("GetClubMember_Res", OnGetClubMemberRes);
        cmdHandler.Register("ModifyClubInfo_Res", OnModifyClubInfoRes);
        cmdHandler.Register("ModifyClubInfo", OnModifyClubInfo);
        cmdHandler.Register("KickCLub_Res", OnKickCLubRes);
        cmdHandler.Register("AdvancementClubMem_Res", OnAdvancementClubMemRes);
        cmdHandler.Register("AdvancementClubMem", OnAdvancementClubMem);
        cmdHandler.Register("ExitClub_Res", OnExitClubRes);

        // Live club chat goes straight to ChatManager, while the chat history push may be buffered
        // until the club list arrives.
        cmdHandler.Register("ChatInClub_Res", OnChatInClubRes);
        cmdHandler.Register("ChatInClub", OnChatInClub);
        cmdHandler.Register("PushClubChatHistory", OnPushClubChatHistory);
        cmdHandler.Register("GetHistoryChatInClub_Res", OnGetHistoryChatInClubRes);
        cmdHandler.Register("GetVoiceInCLub_Res", OnGetVoiceInCLubRes);

        cmdHandler.Register("BroadcastMemChange", OnBroadcastMemChange);
        cmdHandler.Register("GetGameInClubRuning_Res", OnGetGameInClubRuningRes);
        cmdHandler.Register("BroadCreateRoom", OnBroadCreateRoom);
        cmdHandler.Register("PushNotification", OnPushNotification);
        cmdHandler.Register("BCCloseRoom_InClub", OnBCCloseRoom_InClub);

        cmdHandler.Register("StoreBuyGoods_Res", OnStoreBuyGoodsRes);

        cmdHandler.Register("InsertBlackList_Res", OnInsertBlackListRes);
        cmdHandler.Register("InsertBlackList", OnInsertBlackList);

        cmdHandler.Register("LoadMobileInfos_Res", OnLoadMobileInfosRes);

        cmdHandler.Register("ShareClub_Res", OnShareClubRes);
        cmdHandler.Register("GetClubListWithRid_Res", OnGetClubListWithRidRes);

        cmdHandler.Register("GetClubInfo_Res", OnGetClubInfoRes);

        cmdHandler.Register("ModifyRoleName_Res", OnModifyRoleNameRes);
        cmdHandler.Register("ModifyClubName_Res", OnModifyClubNameRes);

        cmdHandler.Register("GetClubAchievement_Res", OnGetClubAchievementRes);
        cmdHandler.Register("GetClubAchievementCalcFormula_Res", OnGetClubAchievementCalcFormulaRes);
        cmdHandler.Register("ModifyClubRoleAchievement_Res", OnModifyClubRoleAchievementRes);
        cmdHandler.Register("ModifyClubAchievementCalcFormula_Res", OnModifyClubAchievementCalcFormulaRes);
        cmdHandler.Register("GetClubRoleAchievement_Res", OnGetClubRoleAchievementRes);
        cmdHandler.Register("ClubAchievementEmpty_Res", OnClubAchievementEmptyRes);
        cmdHandler.Register("ModifyClubAchi_Res", OnModifyClubAchiRes);
        cmdHandler.Register("Changelanguage_Res", OnChangelanguageRes);
        cmdHandler.Register("ClubOptMsgNotice", OnClubOptMsgNotice);

        cmdHandler.Register("SitDown_Res", OnSitDownRes);
        cmdHandler.Register("SitDown", OnSitDown);

        cmdHandler.Register("ApplyDelay_Res", OnApplyDelayRes);
        cmdHandler.Register("ApplyDelay", OnApplyDelay);

        cmdHandler.Register("ShowPoker_Res", OnShowPokerRes);
        cmdHandler.Register("ShowPoker", OnShowPoker);

        cmdHandler.Register("ChooseStraddle_Res", OnChooseStraddleRes);
        cmdHandler.Register("ChooseStraddle", OnChooseStraddle);

        cmdHandler.Register("ApplyMaxBuy_Res", OnApplyMaxBuyRes);
        cmdHandler.Register("ApplyMaxBuyToHouseOwner_Req", OnApplyMaxBuyToHouseOwnerReq);
        cmdHandler.Register("PropsChange", OnPropsChange);

        cmdHandler.Register("ChatInRoom_Res", OnChatInRoomRes);
        cmdHandler.Register("ChatInRoom", OnChatInRoom);

        cmdHandler.Register("GetOtherInfo_Res", OnGetOtherInfoRes);
        cmdHandler.Register("SetRemarks_Res", OnSetRemarksRes);
        cmdHandler.Register("SetRemarksTag_Res", OnSetRemarksTagRes);
        cmdHandler.Register("PushRemarks", OnPushRemarks);

        cmdHandler.Register("BroadcastGameRecord", OnBroadcastGameRecord);

        cmdHandler.Register("GetRoomInfo_Res", OnGetRoomInfoRes);
        cmdHandler.Register("GetGameRecord_Res", OnGetGameRecordRes);

        cmdHandler.Register("HOSetRoleMaxBuy_Res", OnHOSetRoleMaxBuyRes);
        cmdHandler.Register("HOSetRoleMaxBuy", OnHOSetRoleMaxBuy);

        cmdHandler.Register("BroadcastCloseRoom_HONotClick", OnBroadcastCloseRoom_HONotClick);
        cmdHandler.Register("ApplyEnterRoom_Req", OnApplyEnterRoomReq);
        cmdHandler.Register("ApplyEnterRoom", OnApplyEnterRoom);
        cmdHandler.Register("GetRSTime_Res", OnGetRSTimeRes);
        cmdHandler.Register("Logout_Res", OnLogoutRes);

		// The heartbeat request is answered at once by OnHearBeatReq; CPing_Res only refreshes the
		// ping indicator on the UISystem object.
		cmdHandler.Register("HearBeat_Req", OnHearBeatReq);
		cmdHandler.Register("CPing_Res", OnCPingRes);

        // Insurance and rub messages mostly come in pairs: a _Res that answers this client's own
        // request and a broadcast of the same action. Several pairs call the same RoomMgr method
        // and tell the two apart with a flag or with -1 in one argument.
        cmdHandler.Register("InsuranceBegin", OnInsuranceBegin);
        cmdHandler.Register("InsuranceTimeOut", OnInsuranceTimeOut);
        cmdHandler.Register("InsuranceSettle", OnInsuranceSettle);

        cmdHandler.Register("InsuranceConFirm_Res", OnInsuranceConFirmRes);
        cmdHandler.Register("InsuranceConfirm", OnInsuranceConfirm);
        cmdHandler.Register("InsuranceChangeOuts_Res", OnInsuranceChangeOutsRes);
        cmdHandler.Register("InsuranceChangeOuts", OnInsuranceChangeOuts);
        cmdHandler.Register("InsuranceChangeNum_Res", OnInsuranceChangeNumRes);
        cmdHandler.Register("InsuranceChangeNum", OnInsuranceChangeNum);
        cmdHandler.Register("InsuranceApplyDelay_Res", OnInsuranceApplyDelayRes);
        cmdHandler.Register("InsuranceApplyDelay", OnInsuranceApplyDelay);
        cmdHandler.Register("ShowPubPoker_Res", OnShowPubPokerRes);

        cmdHandler.Register("BCDeuceSeven", OnBCDeuceSeven);

        cmdHandler.Register("RubApply_Res", OnRubApplyRes);
        cmdHandler.Register("RubBegin", OnRubBegin);
        cmdHandler.Register("RubTimeOut", OnRubTimeOut);
        cmdHandler.Register("RubChangeCardPos_Res", OnRubChangeCardPosRes);
        cmdHandler.Register("RubChangeCardPos", OnRubChangeCardPos);
        cmdHandler.Register("RubShowCard_Res", OnRubShowCardRes);
        cmdHandler.Register("RubShowCard", OnRubShowCard);

        cmdHandler.Register("LoginQueue_Res", OnLoginQueueRes);
        cmdHandler.Register("LoginQueue", OnLoginQueue);
        cmdHandler.Register("ClubNoticSelfHelp_Res", OnClubNoticSelfHelpRes);

        cmdHandler.Register("PushDiscover", OnPushDiscover);
        cmdHandler.Register("GetDiscoverRuning_Res", OnGetDiscoverRuningRes);
        cmdHandler.Register("GetHistoryRecord_Res", OnGetHistoryRecordRes);
        cmdHandler.Register("GetRoleHistoryRecordGeneral_Res", OnGetRoleHistoryRecordGeneralRes);
        cmdHandler.Register("GetClubHistoryRecord_Res", OnGetClubHistoryRecordRes);
        cmdHandler.Register("GetClubHistoryRecordGeneral_Res", OnGetClubHistoryRecordGeneralRes);

        cmdHandler.Register("ChangeRoomSetup_Res", OnChangeRoomSetupRes);
        cmdHandler.Register("ChangeRoomSetup", OnChangeRoomSetup);

        cmdHandler.Register("HODelayGame_Res", OnHODelayGameRes);
        cmdHandler.Register("HODelayGame", OnHODelayGame);

        cmdHandler.Register("Notice_BoardCast", OnBoardcastNotice);

        cmdHandler.Register("Push_ClientSwitch", OnPushClientSwitch);

        cmdHandler.Register("GetGiftBagByCode_Res", OnGetGiftBagByCodeRes);
        cmdHandler.Register("AwardCareerReward", OnAwardCareerReward);

        cmdHandler.Register("Present_Res", OnPresentRes);
        cmdHandler.Register("Present_Notice", OnPresentNotice);

        cmdHandler.Register("DownLoadIcon_Res", OnResDownLoadIcon);
        cmdHandler.Register("UploadingIcon_Res", OnResUploadingIcon);
    }

    /// <summary>
    /// Shows the failure for a result code. A configured entry with a non-empty message takes
    /// priority: type 1 opens a modal box titled with the localized prompt, and any other type
    /// shows a short HUD message. Without a usable entry, the caller's fallback text and the code
    /// are shown together.
    /// </summary>
    public static void ShowErrorCode(string sMsg, int nCode)
    {
        // A null entry and an entry whose m_Msg is empty both fall through to the fallback branch
        // at the bottom.
        CfgDef.CFG_ResCode CfgResCode = Singleton<ConfResCode>.Instance.GetDisByID(nCode);
        if (CfgResCode != null && CfgResCode.m_Msg != string.Empty)
        {
            // This branch is reached only when the table holds a non-empty message for this code,
            // and that message is not shown. An open UILogin is asked to check the APK version; if
            // no UILogin exists, nothing is displayed at all.
            if(nCode == 401006)
            {
                UILogin uiLogin = UIFormManager.GetForm<UILogin>();
                if(uiLogin != null)
                {
                    uiLogin.CheckApkVersion();
                }
                return;
            }

            if (CfgResCode.m_Type == 1)
            {
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), CfgResCode.m_Msg);
            }
            else
            {
                HUDInfo.ShowErrorMsg(CfgResCode.m_Msg);
            }
        }
        else
        {
            // Example: OnCreateRoomRes calls with the localized fallback 创建房间失败 and code 500. If
            // code 500 has no table entry, the HUD shows 创建房间失败:500.
            HUDInfo.ShowErrorMsg(sMsg + ":" + nCode.ToString());
        }
    }

    //Login_MsgHandle
    public void OnLoginRes(Pack pack)
    {
        // On success the main role is created, and the path then splits on whether this is a
        // reconnect or invitation login or a fresh one. On failure the handler either retries with
        // a new token or tears the session down and returns to the login form.
        GameProtocol.Login_Res packData = pack.GetMessage<GameProtocol.Login_Res>();
        if (packData.code == 0)
        {
            Singleton<PlayerMain>.Instance.CreateMainRole(packData.roleinfo);
            
            // The heartbeat is started on the EngineFramework component of the GameFramework
            // object. If either is missing, login still completes but no heartbeat is started
            // here.
            GameObject procObj = GameObject.Find("GameFramework");
            if (procObj != null)
            {
                EngineFramework ef = procObj.GetComponent<EngineFramework>();
                if (ef != null)
                {
                    ef.StartHeartBeat();
                }
            }

            UIFormManager.CloseForm<UIWaitLogin>();

            // A pending invitation code (anything but -1) or a re-login takes the short path. Club
            // data already held is kept, and no club list is requested.
            if (LoginMgr.iTempInvitationCode != -1 || LoginMgr.isReLogin)
            {
				// The wait block is hidden here only for a plain re-login; while an invitation
				// code is pending it stays shown.
				if(LoginMgr.iTempInvitationCode == -1)
				{
					UIWaitBlock.HideUI();
				}
				Singleton<GameSystem>.Instance.mClient.mLoginMgr.OnLoginOK();
                // Makes the next OnClubOptMsgNotice discard its whole payload and clear this flag.
                ClubManager.Instance.isReLogin_Apply = true;
            }
            else
            {
                // A fresh login starts from empty club data and reloads reminder and viewed-notice
                // state before reporting login success.
                ClubManager.Instance.ClearAllClubData();
                Singleton<RemindManager>.Instance.RefreshAll();
                Singleton<NoticeManager>.Instance.LoadViewedList();
                Singleton<GameSystem>.Instance.mClient.mLoginMgr.OnLoginOK();

                // With isAlreadyGetClubData false, OnVerifyJoinClubReq, OnClubOptMsgNotice and
                // OnPushClubChatHistory buffer their data until OnGetClubListRes handles the reply
                // to the request sent below. The flags are set before that request goes out, so
                // they already hold when the reply is handled.
                ClubManager.Instance.isSwitchUI_GetClubList = false;
                ClubManager.Instance.isLoginIn_GetClubList = true;
                ClubManager.Instance.isAlreadyGetClubData = false;
                ClubProtocol.SendGetClubList();

                ClubManager.Instance.DataDirectory();
                ConfigMgr.UpdateLanguage();
            }
        }
        else
        {
            //使用旧token
            if (Singleton<GameSystem>.Instance.mClient.mLoginMgr.isUseOldToken && packData.code == 401005)
            {
                // A rejected old token with code 401005 is retried with a new token instead of
                // failing. The flag is cleared first, so a second 401005 falls through to the
                // teardown below unless isUseOldToken is set again.
                Singleton<GameSystem>.Instance.mClient.mLoginMgr.isUseOldToken = false;
                ZSDK.Instance.GetNewToken(Singleton<GameSystem>.Instance.mClient.mLoginMgr.stoken);
                return;
            }

            // Teardown order: hide the wait block, mark the network action as logout and
            // disconnect, reset the invitation and re-login markers, hide every form, then drop
            // role data and game mode. The login form is opened next, and the error is shown last,
            // after that form is open.
            UIWaitBlock.HideUI();
            Singleton<NetworkManager>.Instance.CurrentAction = NetworkAction.loginout;
            Singleton<NetworkManager>.Instance.Disconnect(false);

            if (LoginMgr.iTempInvitationCode != -1)
            {
                LoginMgr.iTempInvitationCode = -1;
            }

            if (LoginMgr.isReLogin)
            {
                LoginMgr.isReLogin = false;
            }
            Singleton<UIFormManager>.Instance.HideAllForms();

            Singleton<GameSystem>.Instance.mClient.ClearCurrentRoleData();
            Singleton<GameSystem>.Instance.mClient.curGameMode = null;

            LoginMgr.iLoginType = LoginType.LOGIN_ITNERNAL;
            UILogin loginForm = UIFormManager.OpenForm<UILogin>(UILayerType.LATER_UP);
            if (loginForm)
            {
                loginForm.ShowLoginBtn();
            }
            
            ShowErrorCode(StringUtility.Localize(20000019, "登陆错误"), packData.code);
        }
    }

    //Room_MsgHandle
    public void OnCreateRoomRes(Pack pack)
    {
        // Room replies hide the wait block before decoding, so the block closes whatever the
        // result code is. Room broadcasts such as OnOperGame answer no local request and leave it
        // alone.
        UIWaitBlock.HideUI();

        GameProtocol.CreateRoom_Res packData = pack.GetMessage<GameProtocol.CreateRoom_Res>();

        if (packData.code == 0)
        {
            // On success, only RoomMgr.OnCreateRoom is called, with the invitation code and the
            // room info.
            Singleton<RoomMgr>.Instance.OnCreateRoom(packData.invitation_code, packData.roominfo);
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000032, "创建房间失败"), packData.code);
        }
    }

    public void OnEnterRoomRes(Pack pack)
    {
        UIWaitBlock.HideUI();

        GameProtocol.EnterRoom_Res packData = pack.GetMessage<GameProtocol.EnterRoom_Res>();

        if (packData.code == 0)
        {
            // The room id here comes from the payload, while the other room handlers use
            // pack.RoomIdx.
            Singleton<RoomMgr>.Instance.OnEnterGame(packData.room_id, packData.info);
        }
        else
        {
            // A failure while an invitation code is pending also cleans up. An open game form is
            // closed, and the code is reset to -1 in both branches, so later failures take the
            // plain branch below.
            if (LoginMgr.iTempInvitationCode != -1)
            {
                UIGame uiGame = UIFormManager.GetForm<UIGame>();
                if(uiGame != null && uiGame.IsShowed())
                {
                    uiGame.OnClose();

                    // With the game form showing, code 202030 goes through the normal error
                    // lookup. Every other code gets a message box with the fixed localized notice
                    // 牌局已结束 (the game has ended).
                    if (packData.code == 202030)
                    {
                        ShowErrorCode(StringUtility.Localize(20000034, "加入房间失败"), packData.code);
                    }
                    else
                    {
                        string notice = StringUtility.Localize(20000200, "牌局已结束");

                        UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), notice);
                    }
                }
                else
                {
                    ShowErrorCode(StringUtility.Localize(20000034, "加入房间失败"), packData.code);
                }
                LoginMgr.iTempInvitationCode = -1;
                // The player stays in the lobby, which lists the account's clubs.
                ClubManager.Instance.GetClubListOnce();
                
            }
            else
            {
                ShowErrorCode(StringUtility.Localize(20000034, "加入房间失败"), packData.code);
            }
            
        }
    }

    public void OnBuyJettonsRes(Pack pack)
    {
        UIWaitBlock.HideUI();

        GameProtocol.BuyJettons_Res packData = pack.GetMessage<GameProtocol.BuyJettons_Res>();

        if (packData.code == 0)
        {
            // The room comes from pack.RoomIdx and the seat from the payload. The broadcast form,
            // OnBuyJettons, passes room info where this passes the bought amount.
            Singleton<RoomMgr>.Instance.OnBuyJettonsRes(pack.RoomIdx, packData.num, packData.position, packData.time);
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000036, "购买筹码失败"), packData.code);
        }
    }

    public void OnOperGameRes(Pack pack)
    {
        UIWaitBlock.HideUI();

        GameProtocol.OperGame_Res packData = pack.GetMessage<GameProtocol.OperGame_Res>();

        if (packData.code == 0)
        {
            // The broadcast OnOperGame calls RoomMgr.OnOperGame, which also receives the seat that
            // acted.
            Singleton<RoomMgr>.Instance.OnOperGameRes(pack.RoomIdx, packData.type, packData.num, packData.time);
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000038, "注码操作失败"), packData.code);
        }
    }

    public void OnOperGame(Pack pack)
    {
        GameProtocol.OperGame packData = pack.GetMessage<GameProtocol.OperGame>();

        // A bet broadcast from any seat. It answers no local request, so the wait block is not
        // touched.
        Singleton<RoomMgr>.Instance.OnOperGame(pack.RoomIdx, packData.type, packData.num, packData.position, packData.time);
    }

    public void OnBuyJettons(Pack pack)
    {
        GameProtocol.BuyJettons packData = pack.GetMessage<GameProtocol.BuyJettons>();

        Singleton<RoomMgr>.Instance.OnBuyJettons(pack.RoomIdx, packData.roominfo, packData.position, packData.time);
    }

    public void OnDeal(Pack pack)
    {
        GameProtocol.Deal packData = pack.GetMessage<GameProtocol.Deal>();

        Singleton<RoomMgr>.Instance.OnDeal(pack.RoomIdx, packData.type, packData.card, packData.time, packData.req_role_id);
    }

    public void OnOperOptionRes(Pack pack)
    {
        UIWaitBlock.HideUI();

        GameProtocol.OperOption_Res packData = pack.GetMessage<GameProtocol.OperOption_Res>();

        if (packData.code == 0)
        {
            // Calls the same RoomMgr.OnOperOption as the broadcast below, with -1 in the role slot
            // where the broadcast passes packData.roleid.
            Singleton<RoomMgr>.Instance.OnOperOption(pack.RoomIdx, -1, packData.type, packData.time);
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000043, "房间操作失败"), packData.code);
        }
    }

    public void OnOperOption(Pack pack)
    {
        GameProtocol.OperOption packData = pack.GetMessage<GameProtocol.OperOption>();

        Singleton<RoomMgr>.Instance.OnOperOption(pack.RoomIdx, packData.roleid, packData.type, packData.time);
    }

    public void OnHouseOwnerOperRes(Pack pack)
    {
        UIWaitBlock.HideUI();

        GameProtocol.HouseOwnerOper_Res packData = pack.GetMessage<GameProtocol.HouseOwnerOper_Res>();

        if (packData.code == 0)
        {
            HUDInfo.ShowErrorMsg(StringUtility.Localize(20000104, "操作成功"));
            // The success toast is shown before RoomMgr records the option. true marks this as the
            // reply to the local request; OnHouseOwnerOper passes false for the broadcast.
            Singleton<RoomMgr>.Instance.NoteCreaterOption(pack.RoomIdx, packData.oper, true);
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000044, "房主操作失败"), packData.code);
        }
    }

    public void OnHouseOwnerOper(Pack pack)
    {
        GameProtocol.HouseOwnerOper packData = pack.GetMessage<GameProtocol.HouseOwnerOper>();
        Singleton<RoomMgr>.Instance.NoteCreaterOption(pack.RoomIdx, packData.oper, false);
    }

    public void OnEnterRoom(Pack pack)
    {
        GameProtocol.EnterRoom packData = pack.GetMessage<GameProtocol.EnterRoom>();

        Singleton<RoomMgr>.Instance.OnEnterRoom(pack.RoomIdx, packData.info);
    }

    public void OnBroadcastRoomInfo(Pack pack)
    {
        GameProtocol.BroadcastRoomInfo packData = pack.GetMessage<GameProtocol.BroadcastRoomInfo>();

        Singleton<RoomMgr>.Instance.OnBroadcastRoomInfo(pack.RoomIdx, packData.type, packData.roominfo, packData.why, packData.time);
    }

    public void OnBroadcastSettle(Pack pack)
    {
        GameProtocol.BroadcastSettle packData = pack.GetMessage<GameProtocol.BroadcastSettle>();

        Singleton<RoomMgr>.Instance.OnBroadcastSettle(pack.RoomIdx, packData.result, packData.time, packData.insurance_result, packData.hand_num);
    }
    //Role_MsgHandle
    public void OnSetRoleInfoRes(Pack pack)
    {
        UIWaitBlock.HideUI();

        GameProtocol.SetRoleInfo_Res packData = pack.GetMessage<GameProtocol.SetRoleInfo_Res>();

        if (packData.code == 0)
        {
            // The save is confirmed only on an active UIMe_Info. FindObjectOfType skips inactive
            // objects, so with the form closed a successful reply has no visible effect.
            UIMe_Info me_Info_Set = UnityEngine.Object.FindObjectOfType<UIMe_Info>();
            if (me_Info_Set != null)
            {
                me_Info_Set.ConfirmSave();
            }
        }
        else
        {
            ShowErrorCode("玩家信息设置错误", packData.code);
        }
    }

    public void OnGetClubListRes(Pack pack)
    {
        // The list is applied only on code 0, but the replay below runs on any code. A failed
        // reply therefore still releases buffered notices and marks club data as loaded.
        UIWaitBlock.HideUI();
        GameProtocol.GetClubList_Res packData = pack.GetMessage<GameProtocol.GetClubList_Res>();
        if (packData.code == 0)
        {
            ClubManager.Instance.OnGetClubList(packData.clubinfo);
        }

        if (!ClubManager.Instance.isAlreadyGetClubData)
        {
            // Buffered entries go through OnApplyerInfo in list order, so verify requests inserted
            // at the front come before operation notices appended at the back. The flag is set
            // after the replay, so later notices go straight to ClubManager.
            foreach (ApplyerInfo info in bufferApplyerInfo)
            {
                ClubManager.Instance.OnApplyerInfo(info);
            }
            ClubManager.Instance.isAlreadyGetClubData = true;
            bufferApplyerInfo.Clear();

            if (mPushClubChatHistory != null)
            {
                ClubManager.Instance.OnPushClubChatHistory(mPushClubChatHistory);
                mPushClubChatHistory = null;
            }
        }
    }

    public void OnCreateClubRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.CreateClub_Res packData = pack.GetMessage<GameProtocol.CreateClub_Res>();
        if (packData.code == 0)
        {
            ClubManager.Instance.OnCreateClubRes(packData.clubinfo);
        }
        else
        {
            ShowErrorCode("创建俱乐部失败", packData.code);
            // A failed create also clears isCreateAction on an active UICreate_Have.
            UICreate_Have uiCreate_Have = UnityEngine.Object.FindObjectOfType<UICreate_Have>();
            if (uiCreate_Have)
            {
                uiCreate_Have.isCreateAction = false;
            }
        }
    }

    public void OnLookupClubRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.LookupClub_Res packData = pack.GetMessage<GameProtocol.LookupClub_Res>();
        if (packData.code == 0)
        {
            // Failed lookups show nothing; only code 0 reaches ClubManager.OnSearchClub.
            ClubManager.Instance.OnSearchClub(packData.clubinfo);
        }
    }

    public void OnApplyClubRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ApplyClub_Res packData = pack.GetMessage<GameProtocol.ApplyClub_Res>();
        if (packData.code == 0)
        {
            // Result codes split four ways. 0 updates ClubManager with the club info; 301003 shows
            // the sent notice 申请消息已成功发送; 301004 shows nothing; any other code shows an error.
            // Codes 0 and 301004 then both pass the whole reply to ClubManager.OnApplyClub.
            ClubManager.Instance.OnApplyClubRes(packData.clubinfo);
        }
        else if (packData.code == 301003)
        {
            UIClub_Add uiClub_Add = UnityEngine.Object.FindObjectOfType<UIClub_Add>();
            if (uiClub_Add)
            {
                // The box receives the UIClub_Add GameObject and the method name Return as its
                // callback target. Without an active UIClub_Add, no box is shown.
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30020001, "申请消息已成功发送"), uiClub_Add.gameObject, "Return");
            }
        }
        else if(packData.code == 301004)
        {
        }
        else
        {
            ShowErrorCode("申请加入俱乐部失败", packData.code);
        }

        if (packData.code == 301004 || packData.code == 0)
        {
            ClubManager.Instance.OnApplyClub(packData);
        }
    }

    /// <summary>
    /// Calls Return on the active UIClub_Add. If none is active, it does nothing.
    /// </summary>
    public void Return()
    {
        UIClub_Add uiClub_Add = UnityEngine.Object.FindObjectOfType<UIClub_Add>();
        if (uiClub_Add)
        {
            uiClub_Add.Return();
        }
    }
    public void OnApplyClub(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ApplyClub packData = pack.GetMessage<GameProtocol.ApplyClub>();
        if (packData.code == 0)
        {
        }
        else
        {
            ShowErrorCode("俱乐部人数已满", packData.code);
        }
    }

    public void OnVerifyJoinClubReq(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.VerifyJoinClub_Req packData = pack.GetMessage<GameProtocol.VerifyJoinClub_Req>();

        // The applicant is flagged isRemind true, unlike the entries built by OnClubOptMsgNotice,
        // which use false.
        ApplyerInfo info = new ApplyerInfo();
        info.msgType = GameProtocol.ClubOptMsgType.ClubOptMsgType_Apply;
        info.applyer_id = packData.applyer_id;
        info.applyer_name = packData.applyer_name;
        info.applyer_icon = packData.applyer_icon;
        info.club_id = packData.club_id;
        info.verify_msg = packData.verify_msg;
        info.time = packData.time;
        info.isRemind = true;

        if (!ClubManager.Instance.isAlreadyGetClubData)
        {
            // Inserted at the front, so when several requests are buffered the newest one is
            // replayed first.
            bufferApplyerInfo.Insert(0, info);
        }
        else
        {
            ClubManager.Instance.OnApplyerInfo(info);
        }

        UIGame game = UIFormManager.GetForm<UIGame>();
        // While the player is in a room (CurrentRoomid is not -1) and the game form is showing,
        // the request also becomes a creator task in PlayerMain.
        if (Singleton<RoomMgr>.Instance.CurrentRoomid != -1 && game != null && game.IsShowed())
        {
            CfgDef.CreaterTask task = new CfgDef.CreaterTask();
            // Task type 3 reuses the room id field to carry the club id.
            task.m_iRoomID = packData.club_id;
            // Task types created in this class: 1 for a max-buy request, 2 for a room entry
            // request and 3 for a club join request. The first two are added with false and this
            // one with true.
            task.m_iTaskType = 3;
            task.m_iRoleID = packData.applyer_id;
            task.m_strRoleName = packData.applyer_name;
            task.m_iRoleHead = packData.applyer_icon;
            task.m_strApplyMsg = packData.verify_msg;
            task.m_iTaskID = 0;
            // Stamped with the current server time, not with the request's own time field, which
            // went into the ApplyerInfo above.
            task.m_iMsgTime = Singleton<ServerTime>.Instance.CurServerTime;
            Singleton<PlayerMain>.Instance.AddTask(task, true);
        }
    }

    public void OnVerifyJoinClub(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.VerifyJoinClub packData = pack.GetMessage<GameProtocol.VerifyJoinClub>();

        if (packData.code == 0)
        {
        }
        else
        {
            ShowErrorCode("俱乐部人数已满", packData.code);
        }
    }



    public void OnGetClubMemberRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.GetClubMember_Res packData = pack.GetMessage<GameProtocol.GetClubMember_Res>();
        if (packData.code == 0)
        {            
            //更新俱乐部成员列表数据
            ClubManager.Instance.UpdateClubMemberListsData(packData.club_id, packData.member);
        }
    }

    public void OnModifyClubInfoRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ModifyClubInfo_Res packData = pack.GetMessage<GameProtocol.ModifyClubInfo_Res>();
        if (packData.code == 0)
        {
            ClubManager.Instance.OnModifyClubInfoRes(packData.clubinfo);
        }
    }

    public void OnModifyClubInfo(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ModifyClubInfo packData = pack.GetMessage<GameProtocol.ModifyClubInfo>();
        // This broadcast still hides the wait block, as the other club broadcasts here do.
        ClubManager.Instance.OnModifyClubInfo(packData);
    }

    public void OnKickCLubRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.KickCLub_Res packData = pack.GetMessage<GameProtocol.KickCLub_Res>();
        if (packData.code == 0)
        {
            ClubManager.Instance.OnKickCLubRes(packData.club_id, packData.role_id);
        }
        else
        {
            ShowErrorCode("踢人失败", packData.code);
        }
    }

    public void OnAdvancementClubMemRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.AdvancementClubMem_Res packData = pack.GetMessage<GameProtocol.AdvancementClubMem_Res>();
        if (packData.code == 0)
        {
            ClubManager.Instance.OnAdvancementClubMemRes(packData);
        }
        else
        {
            ShowErrorCode("修改成员身份失败", packData.code);
        }
    }

    public void OnAdvancementClubMem(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.AdvancementClubMem packData = pack.GetMessage<GameProtocol.AdvancementClubMem>();
        ClubManager.Instance.OnAdvancementClubMem(packData);
    }

    public void OnExitClubRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ExitClub_Res packData = pack.GetMessage<GameProtocol.ExitClub_Res>();
        if (packData.code == 0)
        {
            ClubManager.Instance.OnExitClubRes(packData.club_id);
        }
        else
        {
            ShowErrorCode("验证码错误", packData.code);
        }
    }

    public void OnBroadcastMemChange(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.BroadcastMemChange packData = pack.GetMessage<GameProtocol.BroadcastMemChange>();
        ClubManager.Instance.OnBroadcastMemChange(packData);
    }

    public void OnChatInClubRes(Pack pack)
    {
        GameProtocol.ChatInClub_Res packData = pack.GetMessage<GameProtocol.ChatInClub_Res>();
        if (packData.code == 0)
        {
            // Chat replies do not hide the wait block. Success goes to ChatManager, and a failure
            // shows the generic 错误 fallback.
            ChatManager.Instance().OnChatInClubRes(packData);
        }
        else
        {
            ShowErrorCode("错误", packData.code);
        }
    }

    public void OnChatInClub(Pack pack)
    {
        GameProtocol.ChatInClub packData = pack.GetMessage<GameProtocol.ChatInClub>();
        ChatManager.Instance().OnChatInClub(packData);
    }

    /// <summary>
    /// Before the club list has loaded the message is only stored, and OnGetClubListRes delivers it;
    /// after that it goes to ClubManager at once.
    /// </summary>
    public void OnPushClubChatHistory(Pack pack)
    {
        GameProtocol.PushClubChatHistory packData = pack.GetMessage<GameProtocol.PushClubChatHistory>();
        if (!ClubManager.Instance.isAlreadyGetClubData)
        {
            mPushClubChatHistory = packData;
        }
        else
        {
            ClubManager.Instance.OnPushClubChatHistory(packData);
        }
    }

    public void OnGetHistoryChatInClubRes(Pack pack)
    {
        GameProtocol.GetHistoryChatInClub_Res packData = pack.GetMessage<GameProtocol.GetHistoryChatInClub_Res>();
        ChatManager.Instance().OnGetHistoryChatInClubRes(packData);
    }

    public void OnGetVoiceInCLubRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.GetVoiceInCLub_Res packData = pack.GetMessage<GameProtocol.GetVoiceInCLub_Res>();
        if (packData.code == 0)
        {
            // Audio data is delivered only to an active UIClub_Chat. With the chat form closed,
            // the received audio is not passed anywhere.
            UIClub_Chat uiClub_Chat = UnityEngine.Object.FindObjectOfType<UIClub_Chat>();
            if (uiClub_Chat)
            {
                uiClub_Chat.OnRecvAudioData(packData);
            }
        }
    }

    public void OnGetGameInClubRuningRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.GetGameInClubRuning_Res packData = pack.GetMessage<GameProtocol.GetGameInClubRuning_Res>();

        // The reply is passed on without a code check.
        ClubManager.Instance.OnGetGameInClubRuningList(packData);        
    }

    public void OnBroadCreateRoom(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.BroadCreateRoom packData = pack.GetMessage<GameProtocol.BroadCreateRoom>();
        ClubManager.Instance.OnBroadCreateRoom(packData);
    }

    public void OnPushNotification(Pack pack)
    {
        UIWaitBlock.HideUI();

        GameProtocol.PushNotification packData = pack.GetMessage<GameProtocol.PushNotification>();
        // Each club notice in the push becomes one entry in MeManager's messages, in push order.
        foreach (GameProtocol.ClubNoticeMsg noticeMsg in packData.club_msg)
        {
            MeManager.Instance.AddMineMsg(noticeMsg);
        }
    }

    public void OnBCCloseRoom_InClub(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.BCCloseRoom_InClub packData = pack.GetMessage<GameProtocol.BCCloseRoom_InClub>();
        // Only the closed room's id is passed, to ClubManager.RemoveDiscoverRun.
        ClubManager.Instance.RemoveDiscoverRun(packData.room_id);
    }

    public void OnLoadMobileInfosRes(Pack pack)
    {
        GameProtocol.LoadMobileInfos_Res packData = pack.GetMessage<GameProtocol.LoadMobileInfos_Res>();
        UIMailList uiMailList = UnityEngine.Object.FindObjectOfType<UIMailList>();
        if (uiMailList)
        {
            uiMailList.OnLoadMobileInfos(packData);
        }
    }

    public void OnShareClubRes(Pack pack)
    {
        GameProtocol.ShareClub_Res packData = pack.GetMessage<GameProtocol.ShareClub_Res>();
        if (packData.code == 0)
        {
            // Both forms that can share a club are notified, each only if it is active.
            UIMailList uiMailList = UnityEngine.Object.FindObjectOfType<UIMailList>();
            if (uiMailList)
            {
                uiMailList.OnShareClub();
            }

            UIClubList uiClubList = UnityEngine.Object.FindObjectOfType<UIClubList>();
            if (uiClubList)
            {
                uiClubList.OnShareClub();
            }
        }
    }

    public void OnGetClubListWithRidRes(Pack pack)
    {
        GameProtocol.GetClubListWithRid_Res packData = pack.GetMessage<GameProtocol.GetClubListWithRid_Res>();
        if (packData.code == 0)
        {
            UIClubList uiClubList = UnityEngine.Object.FindObjectOfType<UIClubList>();
            if (uiClubList)
            {
                uiClubList.ShowItem(packData);
            }
        }
        else
        {
            ShowErrorCode("找不到俱乐部", packData.code);
        }
    }

    public void OnGetClubInfoRes(Pack pack)
    {
        GameProtocol.GetClubInfo_Res packData = pack.GetMessage<GameProtocol.GetClubInfo_Res>();
        if (packData.code == 0)
        {
            UIClub_SearchInfo uiSearchInfo = UnityEngine.Object.FindObjectOfType<UIClub_SearchInfo>();
            if (uiSearchInfo)
            {
                // The selected club is written only when the search info form is active, and it is
                // written before _Show runs.
                ClubUtility.SelectSearchClub = packData.info;
                uiSearchInfo._Show();
            }
        }
        else
        {
            ShowErrorCode("找不到俱乐部", packData.code);
        }
    }

    public void OnModifyRoleNameRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ModifyRoleName_Res packData = pack.GetMessage<GameProtocol.ModifyRoleName_Res>();
        if (packData.code == 0)
        {
            UIMe_Info me_Info = UnityEngine.Object.FindObjectOfType<UIMe_Info>();
            if (me_Info)
            {
                // The success box targets SuccessRevise on the UIMe_Info object. With that form
                // inactive, no confirmation appears.
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30030174, "修改成功"), me_Info.gameObject, "SuccessRevise");
            }
        }
        else
        {
            ShowErrorCode("修改名字失败", packData.code);
        }
    }

    public void OnModifyClubNameRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ModifyClubName_Res packData = pack.GetMessage<GameProtocol.ModifyClubName_Res>();
        if (packData.code == 0)
        {
            UIClub_InfoEdit uiInfoEdit = UnityEngine.Object.FindObjectOfType<UIClub_InfoEdit>();
            if (uiInfoEdit)
            {
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30030174, "修改成功"), uiInfoEdit.gameObject, "SuccessReviseClubName");
            }
        }
        else
        {
            ShowErrorCode("修改俱乐部名字失败", packData.code);
        }
    }

    public void OnGetClubAchievementRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.GetClubAchievement_Res packData = pack.GetMessage<GameProtocol.GetClubAchievement_Res>();
        if (packData.code == 0)
        {
            ClubManager.Instance.OnGetClubAchievement(packData);
        }
        else
        {
            ShowErrorCode("获取俱乐部成员成就集合失败", packData.code);
        }
    }

    public void OnGetClubAchievementCalcFormulaRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.GetClubAchievementCalcFormula_Res packData = pack.GetMessage<GameProtocol.GetClubAchievementCalcFormula_Res>();
        if (packData.code == 0)
        {
            UIHonorRule uiHonorRule = UnityEngine.Object.FindObjectOfType<UIHonorRule>();
            if (uiHonorRule)
            {
                uiHonorRule.OnGetClubAchievementCalcFormula(packData);
            }
        }
        else
        {
            ShowErrorCode("获取俱乐部成就点计算方式失败", packData.code);
        }
    }

    public void OnModifyClubRoleAchievementRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ModifyClubRoleAchievement_Res packData = pack.GetMessage<GameProtocol.ModifyClubRoleAchievement_Res>();
        if (packData.code == 0)
        {
            // The toast appears on any success, but the member honor data in ClubManager is
            // updated only when UIHonorDetails is active.
            HUDInfo.ShowErrorMsg(StringUtility.Localize(20000104, "操作成功"));
            UIHonorDetails uiHonorDetails = UnityEngine.Object.FindObjectOfType<UIHonorDetails>();
            if (uiHonorDetails)
            {
                uiHonorDetails.InitData(packData.infos, packData.role_id);
                ClubManager.Instance.UpdateClubMemberHonor(packData.club_id, packData.role_id, packData.infos);
            }
        }
        else
        {
            ShowErrorCode("修正成员成就点失败", packData.code);
        }
    }

    public void OnModifyClubAchievementCalcFormulaRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ModifyClubAchievementCalcFormula_Res packData = pack.GetMessage<GameProtocol.ModifyClubAchievementCalcFormula_Res>();
        if (packData.code != 0)
        {
            ShowErrorCode("修改俱乐部成就点计算方式失败", packData.code);
        }
    }

    public void OnGetClubRoleAchievementRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.GetClubRoleAchievement_Res packData = pack.GetMessage<GameProtocol.GetClubRoleAchievement_Res>();
        if (packData.code == 0)
        {
            UIHonorDetails uiHonorDetails = UnityEngine.Object.FindObjectOfType<UIHonorDetails>();
            if (uiHonorDetails)
            {
                uiHonorDetails.InitData(packData.infos, packData.role_id);
            }
        }
        else
        {
            ShowErrorCode("获取成员成就点失败", packData.code);
        }
    }

    public void OnClubAchievementEmptyRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ClubAchievementEmpty_Res packData = pack.GetMessage<GameProtocol.ClubAchievementEmpty_Res>();
        if (packData.code == 0)
        {
            // After clearing, the honor lists are emptied locally, the wait block is shown for 8
            // seconds, and the achievement list is requested again. OnGetClubAchievementRes hides
            // the block and applies the reply.
            ClubManager.Instance.UpdateClubMemberHonorLists(packData.club_id);
            UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8f, true, false, true);

            GameProtocol.GetClubAchievement_Req req = new GameProtocol.GetClubAchievement_Req();
            req.club_id = packData.club_id;
            NetUtility.Send<GameProtocol.GetClubAchievement_Req>(req, -1, 10, string.Empty);
        }
        else
        {
            ShowErrorCode("清空成员成就点失败", packData.code);
        }
    }

    public void OnModifyClubAchiRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ModifyClubAchi_Res packData = pack.GetMessage<GameProtocol.ModifyClubAchi_Res>();
        if (packData.code != 0)
        {
            ShowErrorCode("修改俱乐部成就查看开关失败", packData.code);
        }
    }

    public void OnChangelanguageRes(Pack pack)
    {
        GameProtocol.Changelanguage_Res packData = pack.GetMessage<GameProtocol.Changelanguage_Res>();
    }

    public void OnClubOptMsgNotice(Pack pack)
    {
        GameProtocol.ClubOptMsgNotice packData = pack.GetMessage<GameProtocol.ClubOptMsgNotice>();
        // The flag set on the reconnect path of OnLoginRes makes this whole notice be discarded,
        // and only once, because the flag is cleared here.
        if (ClubManager.Instance.isReLogin_Apply)
        {
            ClubManager.Instance.isReLogin_Apply = false;
            return;
        }

        foreach (GameProtocol.ClubOptMsg optMsg in packData.opt_msg)
        {
            ApplyerInfo info = new ApplyerInfo();
            info.msgType = optMsg.type;
            info.applyer_id = optMsg.role_id;
            info.applyer_name = optMsg.name;
            info.applyer_icon = optMsg.icon;
            info.club_id = packData.club_id;
            info.verify_msg = optMsg.msg;
            // isRemind is false here, unlike the entries built by OnVerifyJoinClubReq.
            info.isRemind = false;
            info.opt_role_id = optMsg.opt_role_id;
            info.time = optMsg.time;
            info.result = optMsg.result;

            // Before club data loads, entries are appended behind any verify requests at the
            // front. Once it has loaded they go to AddApplyer for their club, while the replay in
            // OnGetClubListRes uses OnApplyerInfo.
            if (!ClubManager.Instance.isAlreadyGetClubData)
            {
                bufferApplyerInfo.Add(info);
            }
            else
            {
                ClubManager.Instance.AddApplyer(info.club_id, info);
            }
        }
    }

    public void OnSyncTimeRes(Pack pack)
    {
        GameProtocol.SyncTime_Res packData = pack.GetMessage<GameProtocol.SyncTime_Res>();
        if (packData.code == 0)
        {
            // Only a code 0 reply adjusts server time; OnGetRSTimeRes syncs without checking a
            // code.
            Singleton<ServerTime>.Instance.SyncTime(packData.time, packData.timezone);
        }
    }

    //Store相关
    public void OnStoreBuyGoodsRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.StoreBuyGoods_Res packData = pack.GetMessage<GameProtocol.StoreBuyGoods_Res>();

        // The goods id is looked up first among the shop items, then among the club level items.
        // If it is found in neither, iType stays 0 and the reply is ignored, including any error
        // code.
        int iType = 0;
        if (Singleton<ConfStore>.Instance.GetShopItem(packData.goods_id) != null)
        {
            iType = Singleton<ConfStore>.Instance.GetShopItem(packData.goods_id).m_Type;
        }
        else if(Singleton<ConfStore>.Instance.GetClubLevelItem(packData.goods_id) != null)
        {
            iType = Singleton<ConfStore>.Instance.GetClubLevelItem(packData.goods_id).m_Type;
        }

        // Types 1 and 2 go to a shop form whatever the result code, and ConfirmSave receives the
        // code inside the reply. The in-game shop is used while CurrentRoomid is not -1; otherwise
        // the lobby shop is used.
        if (iType == 1 || iType == 2)
        {
            if (Singleton<RoomMgr>.Instance.CurrentRoomid != -1)
            {
                UIShopInGame uiShopInGame = UIFormManager.GetForm<UIShopInGame>();
                if (uiShopInGame)
                {
                    uiShopInGame.ConfirmSave(packData, iType);
                }
            }
            else
            {
                UIShop uiShop = UIFormManager.GetForm<UIShop>();
                if (uiShop)
                {
                    uiShop.ConfirmSave(packData, iType);
                }
            }
        }
        else if (iType == 3)
        {
            if (packData.code == 0)
            {
                // On success the cached club's level and expiry date are updated before the star
                // form refreshes, so OnUpdateClubStar sees the new values. If the club is not
                // cached, the star form receives nothing on success.
                if (ClubManager.Instance.GetCurClubInfo(packData.club_id) != null)
                {
                    ClubManager.Instance.GetCurClubInfo(packData.club_id).club_lvl = packData.club_lvl;
                    ClubManager.Instance.GetCurClubInfo(packData.club_id).expire_date = packData.club_lvl_date;

                    UIClub_Star uiClub_Star = UnityEngine.Object.FindObjectOfType<UIClub_Star>();
                    if (uiClub_Star)
                    {
                        uiClub_Star.OnUpdateClubStar();
                        uiClub_Star.ConfirmSave(packData);
                    }
                }
            }
            else
            {
                // On failure only ConfirmSave runs, and it receives the failing code in the reply.
                UIClub_Star uiClub_Star = UnityEngine.Object.FindObjectOfType<UIClub_Star>();
                if (uiClub_Star)
                {
                    uiClub_Star.ConfirmSave(packData);
                }
            }
        }
    }

    //黑名单相关
    public void OnInsertBlackListRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.InsertBlackList_Res packData = pack.GetMessage<GameProtocol.InsertBlackList_Res>();
        if (packData.code == 0)
        {
            // The reply and the broadcast call the same RoomMgr method; false here and true in
            // OnInsertBlackList tell them apart.
            Singleton<RoomMgr>.Instance.OnRoleInBlackList(pack.RoomIdx, packData.roleid, packData.ban, false, packData.time);
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000087, "黑名单操作失败"), packData.code);
        }
    }

    public void OnInsertBlackList(Pack pack)
    {
        GameProtocol.InsertBlackList packData = pack.GetMessage<GameProtocol.InsertBlackList>();
        Singleton<RoomMgr>.Instance.OnRoleInBlackList(pack.RoomIdx, packData.roleid, packData.ban, true, packData.time);
    }

    //sit_down
    public void OnSitDownRes(Pack pack)
    {
		UIWaitBlock.HideUI();
        GameProtocol.SitDown_Res packData = pack.GetMessage<GameProtocol.SitDown_Res>();
        if (packData.code == 0)
        {
            Singleton<RoomMgr>.Instance.OnPlayerSitDownRes(pack.RoomIdx, packData.pos, packData.time);
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000101, "坐下失败"), packData.code);
        }
    }

    public void OnSitDown(Pack pack)
    {
        GameProtocol.SitDown packData = pack.GetMessage<GameProtocol.SitDown>();
        // The broadcast passes the target seat and the role id; the reply passes only the granted
        // seat.
        Singleton<RoomMgr>.Instance.OnOtherRoleSitDown(pack.RoomIdx, packData.topos, packData.roleid);
    }

    //发现相关
    public void OnPushDiscover(Pack pack)
    {
        // The push is kept in the static UIFind.g_Discover even when no UIFind is active, and it
        // is then forwarded to one if it exists.
        UIFind.g_Discover = pack.GetMessage<GameProtocol.PushDiscover>();
        UIFind uiFind = UnityEngine.Object.FindObjectOfType<UIFind>();

        if (uiFind != null)
        {
            uiFind.OnPush(UIFind.g_Discover);
        }
    }

    public void OnGetDiscoverRuningRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        // The running-list reply is decoded as a PushDiscover, the same type as the push, and
        // follows the same path into UIFind.g_Discover.
        UIFind.g_Discover = pack.GetMessage<GameProtocol.PushDiscover>();
        UIFind uiFind = UnityEngine.Object.FindObjectOfType<UIFind>();

        if (uiFind != null)
        {
            uiFind.OnPush(UIFind.g_Discover);
        }
    }

    public void OnGetHistoryRecordRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.GetHistoryRecord_Res packData = pack.GetMessage<GameProtocol.GetHistoryRecord_Res>();
        if (packData.code == 0)
        {
            UIMe_History _History = UnityEngine.Object.FindObjectOfType<UIMe_History>();

            if (_History != null)
            {
                _History.OnPush(packData,0);
            }
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000140, "获取战绩失败"), packData.code);
        }
    }

	public void OnGetRoleHistoryRecordGeneralRes(Pack pack)
	{
        UIWaitBlock.HideUI();
		GameProtocol.GetRoleHistoryRecordGeneral_Res packData = pack.GetMessage<GameProtocol.GetRoleHistoryRecordGeneral_Res>();
        if (packData.code == 0) 
        {
			UIMe_History _History = UnityEngine.Object.FindObjectOfType<UIMe_History>();
            
            if (_History != null)
            {
                _History.OnOldMonthPush(packData);
            }			
		}
        else
        {
            ShowErrorCode(StringUtility.Localize(20000140, "获取战绩失败"), packData.code);
        }
	}
    
	public void OnGetClubHistoryRecordRes(Pack pack)
    {
        UIWaitBlock.HideUI();
		GameProtocol.GetClubHistoryRecord_Res packData = pack.GetMessage<GameProtocol.GetClubHistoryRecord_Res>();
        if (packData.code == 0)
        {
            UIClubHistory uiclubhistory = UnityEngine.Object.FindObjectOfType<UIClubHistory>();
            if (uiclubhistory != null)
            {
                uiclubhistory.OnPush(packData);
            }
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000140, "获取战绩失败"), packData.code);
        }
    }

	public void OnGetClubHistoryRecordGeneralRes(Pack pack)
	{
        UIWaitBlock.HideUI();
		GameProtocol.GetClubHistoryRecordGeneral_Res packData = pack.GetMessage<GameProtocol.GetClubHistoryRecordGeneral_Res>();
        if (packData.code == 0)
        {
			UIClubHistory uiclubhistory = UnityEngine.Object.FindObjectOfType<UIClubHistory>();
            if (uiclubhistory != null)
            {
                uiclubhistory.OnOldMonthPush(packData);
            }
		}
        else
        {
            ShowErrorCode(StringUtility.Localize(20000140, "获取战绩失败"), packData.code);
        }
	}

    public void OnChangeRoomSetupRes(Pack pack)
    {
        UIWaitBlock.HideUI();

        GameProtocol.ChangeRoomSetup_Res packData = pack.GetMessage<GameProtocol.ChangeRoomSetup_Res>();
        // The reply goes to OnChangeRoomSetup and the broadcast to OnChangeRoomSetup_Boardcast;
        // neither checks a code here.
        Singleton<RoomMgr>.Instance.OnChangeRoomSetup(pack.RoomIdx, packData);
    }

    public void OnChangeRoomSetup(Pack pack)
    {
        GameProtocol.ChangeRoomSetup packData = pack.GetMessage<GameProtocol.ChangeRoomSetup>();
        Singleton<RoomMgr>.Instance.OnChangeRoomSetup_Boardcast(pack.RoomIdx, packData);        
    }

    public void OnHODelayGameRes(Pack pack)
    {
		UIWaitBlock.HideUI();
        GameProtocol.HODelayGame_Res packData = pack.GetMessage<GameProtocol.HODelayGame_Res>();
        if (packData.code == 0)
        {
            // The reply and the broadcast call the same RoomMgr.OnHODelayGame with the added
            // minutes and the new timeout. No room index is passed.
            Singleton<RoomMgr>.Instance.OnHODelayGame(packData.minute, packData.new_timeout);

        }
        else
        {
            ShowErrorCode("延时房间失败", packData.code);
        }
    }

    public void OnHODelayGame(Pack pack)
    {
        GameProtocol.HODelayGame packData = pack.GetMessage<GameProtocol.HODelayGame>();
        Singleton<RoomMgr>.Instance.OnHODelayGame(packData.minute, packData.new_timeout);
    }

    // 公告广播
    public void OnBoardcastNotice(Pack pack)
    {
        GameProtocol.Notice_BoardCast packData = pack.GetMessage<GameProtocol.Notice_BoardCast>();
        UITopNotice.AddNotice_Public(packData);		
    }

    public void OnPushClientSwitch(Pack pack)
    {
        GameProtocol.Push_ClientSwitch packData = pack.GetMessage<GameProtocol.Push_ClientSwitch>();
        // The switch data is stored first, so it is kept even when the UI object below cannot be
        // found.
        ClientSwitchUtility.SetClientSwitchData(packData);

        GameObject procObj = GameObject.Find("Anchor_Center");
        if (procObj == null)
        {
            return;
        }
        // Transform.Find also reaches an inactive child, so UISystem can be switched back on after
        // it was hidden. The lookup starts from Anchor_Center, which GameObject.Find finds only
        // while it is active.
        Transform uiSystemParent = procObj.transform.Find("UISystem");
        if (uiSystemParent)
        {
            GameObject uiSystemObj = uiSystemParent.gameObject;
            if (uiSystemObj != null)
            {
                bool isOn = ClientSwitchUtility.GetSwitch(GameProtocol.ClientSwitchType.ClientSwitchType_UISystem);
                uiSystemObj.SetActive(isOn);
            }
        }
    }

    public void OnGetGiftBagByCodeRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.GetGiftBagByCode_Res packData = pack.GetMessage<GameProtocol.GetGiftBagByCode_Res>();
        if (packData.code == 0)
        {
            UIMe_Exchange uiExchange = UnityEngine.Object.FindObjectOfType<UIMe_Exchange>();
            if (uiExchange)
            {
                uiExchange.OnGetGiftBagByCodeRes(packData);
            }
        }
        else
        {
            ShowErrorCode("无效的礼包码", packData.code);
        }
    }

    public void OnAwardCareerReward(Pack pack)
    {
        GameProtocol.AwardCareerReward packData = pack.GetMessage<GameProtocol.AwardCareerReward>();
        CfgDef.CFG_Career career = Singleton<ConfCareer>.Instance.GetCareerByID(packData.career_lvl);
        // An unknown career level is ignored without a message.
        if (career == null)
        {
            return;
        }

        UITopNotice.AddNotice_Career(career.m_message);

        // Besides the top notice, the reward becomes a CareerReward message in MeManager, stamped
        // with the current server time.
        GameProtocol.ClubNoticeMsg noticeMsg = new GameProtocol.ClubNoticeMsg();
        noticeMsg.type = GameProtocol.ClubNoticeType.ClubNoticeType_CareerReward;
        noticeMsg.notification = career.m_message;
        noticeMsg.time = Singleton<ServerTime>.Instance.CurServerTime;
        MeManager.Instance.AddMineMsg(noticeMsg);
    }

    public void OnPresentRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.Present_Res packData = pack.GetMessage<GameProtocol.Present_Res>();
        if (packData.code == 0)
        {
            UIPresent.OnPresentRes(packData);
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000268, "赠送失败"), packData.code);
        }
    }

    public void OnPresentNotice(Pack pack)
    {
        GameProtocol.Present_Notice packData = pack.GetMessage<GameProtocol.Present_Notice>();
        if (packData.code == 0)
        {
            // Only a code 0 notice is forwarded; others are dropped without a message.
            UIPresent.OnPresentNotice(packData);
        }
    }

    public void OnApplyDelayRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ApplyDelay_Res packData = pack.GetMessage<GameProtocol.ApplyDelay_Res>();
        if (packData.code == 0)
        {
            // The reply passes -1 where the broadcast OnApplyDelay passes packData.pos.
            Singleton<RoomMgr>.Instance.OnAddTimes(pack.RoomIdx, packData.timeout, -1);
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000107, "增加时间失败"), packData.code);
        }
    }

    public void OnApplyDelay(Pack pack)
    {
        GameProtocol.ApplyDelay packData = pack.GetMessage<GameProtocol.ApplyDelay>();
        Singleton<RoomMgr>.Instance.OnAddTimes(pack.RoomIdx, packData.timeout, packData.pos);
    }

    public void OnShowPokerRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ShowPoker_Res packData = pack.GetMessage<GameProtocol.ShowPoker_Res>();
        if (packData.code == 0)
        {
            // The reply passes which and isshow. The broadcast OnShowPoker passes the seat and
            // four card values to a separate RoomMgr method.
            Singleton<RoomMgr>.Instance.OnShowPoker(pack.RoomIdx, packData.which, packData.isshow);
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000108, "秀牌失败"), packData.code);
        }
    }

    public void OnShowPoker(Pack pack)
    {
        GameProtocol.ShowPoker packData = pack.GetMessage<GameProtocol.ShowPoker>();
        Singleton<RoomMgr>.Instance.OnOtherRoleShowPoker(pack.RoomIdx, packData.pos, packData.value1, packData.value2, packData.value3, packData.value4, packData.time);
    }

    public void OnChooseStraddleRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ChooseStraddle_Res packData = pack.GetMessage<GameProtocol.ChooseStraddle_Res>();
        if (packData.code == 0)
        {
            // The reply passes -1 where the broadcast OnChooseStraddle passes the seat from the
            // payload.
            Singleton<RoomMgr>.Instance.OnStraddle(pack.RoomIdx, -1);
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000109, "Straddle失败"), packData.code);
        }
    }

    public void OnChooseStraddle(Pack pack)
    {
        GameProtocol.ChooseStraddle packData = pack.GetMessage<GameProtocol.ChooseStraddle>();
        Singleton<RoomMgr>.Instance.OnStraddle(pack.RoomIdx, packData.pos);
    }

    public void OnApplyMaxBuyRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ApplyMaxBuy_Res packData = pack.GetMessage<GameProtocol.ApplyMaxBuy_Res>();
        if (packData.code == 0)
        {
            Singleton<RoomMgr>.Instance.OnMainRoleMaxBuyChange(pack.RoomIdx, packData.newMax);
        }
        else
        {
            // Code 202022 also records a room note of type 4 and clears the game form's temporary
            // data for the room. The error is still shown after this block.
            if (packData.code == 202022)
            {
                string strRoomName = Singleton<PlayerMain>.Instance.GetRoomNameByRoomid(pack.RoomIdx);
                // The room name from PlayerMain chooses the list: an empty name sends the note to
                // AddTempMessage and a known name to AddNotMessage. Both notes carry the same
                // fields.
                if (strRoomName == string.Empty)
                {
                    CfgDef.RoomNoteMessage roomMessage = new CfgDef.RoomNoteMessage();
                    roomMessage.m_iMessageType = 4;
                    roomMessage.m_strRoomName = strRoomName;
                    roomMessage.m_iMsgTime = Singleton<ServerTime>.Instance.CurServerTime;
                    roomMessage.m_iRommid = pack.RoomIdx;
                    Singleton<PlayerMain>.Instance.AddTempMessage(roomMessage);
                }
                else
                {
                    CfgDef.RoomNoteMessage roomMessage = new CfgDef.RoomNoteMessage();
                    roomMessage.m_iMessageType = 4;
                    roomMessage.m_strRoomName = strRoomName;
                    roomMessage.m_iMsgTime = Singleton<ServerTime>.Instance.CurServerTime;
                    roomMessage.m_iRommid = pack.RoomIdx;
                    Singleton<PlayerMain>.Instance.AddNotMessage(roomMessage);
                }
                Singleton<RoomMgr>.Instance.CleanUIGameTempDate(pack.RoomIdx);
            }
            ShowErrorCode(StringUtility.Localize(20000111, "提升总带入失败"), packData.code);
        }
    }

    public void OnApplyMaxBuyToHouseOwnerReq(Pack pack)
    {
        GameProtocol.ApplyMaxBuyToHouseOwner_Req packData = pack.GetMessage<GameProtocol.ApplyMaxBuyToHouseOwner_Req>();

        // Another player's max-buy request becomes a type 1 creator task with result 0. It uses
        // pack.RoomIdx for the room and takes the current and requested limits from the payload.
        CfgDef.CreaterTask task = new CfgDef.CreaterTask();
        task.m_iRoomID = pack.RoomIdx;
        task.m_strRoomName = packData.room_name;
        task.m_iTaskType = 1;
        task.m_iRoleID = packData.applyerid;
        task.m_strRoleName = packData.name;
        task.m_iApplyMax = packData.newMax;
        task.m_iCurMax = packData.curMax;
        task.m_iCurBuy = packData.curBuy;
        task.m_iResult = 0;
        task.m_iMsgTime = Singleton<ServerTime>.Instance.CurServerTime;
        Singleton<PlayerMain>.Instance.AddTask(task, false);
    }

    public void OnPropsChange(Pack pack)
    {
        GameProtocol.PropsChange packData = pack.GetMessage<GameProtocol.PropsChange>();
        Singleton<PlayerMain>.Instance.UpDatePlayerMianInfo(packData.type, packData.newnum, packData.why);
    }

    public void OnChatInRoomRes(Pack pack)
    {
        GameProtocol.ChatInRoom_Res packData = pack.GetMessage<GameProtocol.ChatInRoom_Res>();
        if (packData.code != 0)
        {
            ShowErrorCode(StringUtility.Localize(20000116, "表情发送失败"), packData.code);
        }
    }

    public void OnChatInRoom(Pack pack)
    {
        GameProtocol.ChatInRoom packData = pack.GetMessage<GameProtocol.ChatInRoom>();
        Singleton<RoomMgr>.Instance.OnChatInRoom(packData);
    }

    public void OnGetOtherInfoRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.GetOtherInfo_Res packData = pack.GetMessage<GameProtocol.GetOtherInfo_Res>();
        if (packData.code != 0)
        {
            ShowErrorCode(StringUtility.Localize(20000124, "查看信息失败"), packData.code);
        }
        else
        {
            Singleton<FriendMgr>.Instance.OnGetOtherRoleInfo(packData.roleinfo);
        }
    }

    public void OnSetRemarksRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.SetRemarks_Res packData = pack.GetMessage<GameProtocol.SetRemarks_Res>();
        if (packData.code == 0)
        {
            Singleton<FriendMgr>.Instance.OnRemarkSuccess(packData.role_id);
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000126, "备注失败"), packData.code);
            // After the error, FriendMgr.OnRemarkFaild is called with the same role id that a
            // success would pass.
            Singleton<FriendMgr>.Instance.OnRemarkFaild(packData.role_id);
        }
    }

    public void OnSetRemarksTagRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.SetRemarksTag_Res packData = pack.GetMessage<GameProtocol.SetRemarksTag_Res>();
        if (packData.code == 0)
        {
            // The tag is stored in FriendMgr before the two forms that may show it refresh, each
            // only if it is active.
            Singleton<FriendMgr>.Instance.UpdateRemarksTag(packData);

            UIRemarks uiRemarks = UnityEngine.Object.FindObjectOfType<UIRemarks>();
            if (uiRemarks)
            {
                uiRemarks.UpdateObj(packData.tag_id);
            }

            UIMessageInput uiMessageInput = UnityEngine.Object.FindObjectOfType<UIMessageInput>();
            if (uiMessageInput)
            {
                uiMessageInput.UpdateObj(packData.tag_id);
            }
        }
        else
        {
            ShowErrorCode("修改标签失败", packData.code);
        }
    }

    public void OnPushRemarks(Pack pack)
    {
        GameProtocol.PushRemarks packData = pack.GetMessage<GameProtocol.PushRemarks>();
        // The remarks push rebuilds the friend list first, then the tag list.
        Singleton<FriendMgr>.Instance.InitFriendList(packData.remarks);
        Singleton<FriendMgr>.Instance.InitRemarksTag(packData.tag);
    }

    public void OnBroadcastGameRecord(Pack pack)
    {
        GameProtocol.BroadcastGameRecord packData = pack.GetMessage<GameProtocol.BroadcastGameRecord>();
        // The end-of-game record goes to RoomMgr.OnGameEnd for the packet's room.
        Singleton<RoomMgr>.Instance.OnGameEnd(pack.RoomIdx, packData.result);
    }

    //头像文件服务器下载
    public void OnResDownLoadIcon(Pack pack)
    {
        GameProtocol.DownLoadIcon_Res packData = pack.GetMessage<GameProtocol.DownLoadIcon_Res>();
		if(packData.code == 0)
		{
            Singleton<PortraitManager>.Instance.OnAcceptPortraitData(packData.icon_id, packData.icon);
		}
        else
        {
            // A failed download is only logged; PortraitManager is not told.
            Debug.Log(string.Format("下载头像失败：code = {0}, icon = {1}", packData.code, packData.icon_id));
        }
    }

    //头像文件服务器上传
    public void OnResUploadingIcon(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.UploadingIcon_Res packData = pack.GetMessage<GameProtocol.UploadingIcon_Res>();
        if (packData.code == 0)
        {
            Singleton<PortraitManager>.Instance.OnUploadPortraitData(packData.key, packData.icon_id);
        }
        else
        {
            // A failed upload still reports the key to PortraitManager, with 0 as the icon id, so
            // PortraitManager receives a result for the key either way.
            Singleton<PortraitManager>.Instance.OnUploadPortraitData(packData.key, 0);
            Debug.Log(string.Format("上传头像失败：code = {0}, key = {1}", packData.code, packData.key));
        }
    }

    public void OnGetRoomInfoRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.GetRoomInfo_Res packData = pack.GetMessage<GameProtocol.GetRoomInfo_Res>();
        if (packData.code == 0)
        {
            Singleton<PlayerMain>.Instance.OnGetRoomOption(packData.roominfo);
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000138, "获取房间数据失败"), packData.code);
        }
    }

    public void OnGetGameRecordRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.GetGameRecord_Res packData = pack.GetMessage<GameProtocol.GetGameRecord_Res>();
        if (packData.code == 0)
        {
			// Unlike most replies here, this opens the statistics form itself rather than looking
			// for an active one.
			UIStatistics _Statistics = UIFormManager.OpenForm<UIStatistics>(UILayerType.LATER_UP);

            if (_Statistics != null)
            {
                _Statistics.SetInfo(packData.record);
            }
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000142, "获取战绩详情失败"), packData.code);
        }
    }

    public void OnHOSetRoleMaxBuyRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.HOSetRoleMaxBuy_Res packData = pack.GetMessage<GameProtocol.HOSetRoleMaxBuy_Res>();
        if (packData.code == 0)
        {
            Singleton<RoomMgr>.Instance.OnHOSetRoleMaxBuyRes(pack.RoomIdx, packData.role_id, packData.new_maxbuy);
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000157, "修改总带入失败"), packData.code);
        }
    }

    public void OnHOSetRoleMaxBuy(Pack pack)
    {
        GameProtocol.HOSetRoleMaxBuy packData = pack.GetMessage<GameProtocol.HOSetRoleMaxBuy>();
        // The broadcast updates the local player's limit through the same RoomMgr call as a
        // granted ApplyMaxBuy_Res.
        Singleton<RoomMgr>.Instance.OnMainRoleMaxBuyChange(pack.RoomIdx, packData.new_maxbuy);
    }

    public void OnBroadcastCloseRoom_HONotClick(Pack pack)
    {
        // Nothing is decoded; the room index alone identifies the room to close.
        Singleton<RoomMgr>.Instance.OnRoomClose(pack.RoomIdx);
    }

    public void OnApplyEnterRoomReq(Pack pack)
    {
        GameProtocol.ApplyEnterRoom_Req packData = pack.GetMessage<GameProtocol.ApplyEnterRoom_Req>();

        // Another player's room entry request becomes a type 2 creator task with result 0.
        CfgDef.CreaterTask task = new CfgDef.CreaterTask();
        task.m_iRoomID = packData.room_id;
        task.m_strRoomName = packData.room_name;
        task.m_iTaskType = 2;
        task.m_iRoleID = packData.applyer_id;
        task.m_strRoleName = packData.applyer_name;
        task.m_iResult = 0;
        task.m_iMsgTime = Singleton<ServerTime>.Instance.CurServerTime;
        Singleton<PlayerMain>.Instance.AddTask(task, false);
    }

    public void OnApplyEnterRoom(Pack pack)
    {
        GameProtocol.ApplyEnterRoom packData = pack.GetMessage<GameProtocol.ApplyEnterRoom>();

        // Note type 1 is used for a granted request (code 0) and 2 for any other code. The list is
        // chosen by room name with the same rule as in OnApplyMaxBuyRes.
        int iMsgType = 0;
        if (packData.code == 0)
        {
            iMsgType = 1;
        }
        else
        {
            iMsgType = 2;
        }

        string strRoomName = Singleton<PlayerMain>.Instance.GetRoomNameByRoomid(packData.room_id); 
        if (strRoomName == string.Empty)
        {
            CfgDef.RoomNoteMessage roomMessage = new CfgDef.RoomNoteMessage();
            roomMessage.m_iMessageType = iMsgType;
            roomMessage.m_strRoomName = strRoomName;
            roomMessage.m_iMsgTime = Singleton<ServerTime>.Instance.CurServerTime;
            roomMessage.m_iRommid = packData.room_id;
            Singleton<PlayerMain>.Instance.AddTempMessage(roomMessage);
        }
        else
        {
            CfgDef.RoomNoteMessage roomMessage = new CfgDef.RoomNoteMessage();
            roomMessage.m_iMessageType = iMsgType;
            roomMessage.m_strRoomName = strRoomName;
            roomMessage.m_iMsgTime = Singleton<ServerTime>.Instance.CurServerTime;
            roomMessage.m_iRommid = packData.room_id;
            Singleton<PlayerMain>.Instance.AddNotMessage(roomMessage);
        }
    }

    public void OnGetRSTimeRes(Pack pack)
    {
        GameProtocol.GetRSTime_Res packData = pack.GetMessage<GameProtocol.GetRSTime_Res>();

        // The game form's animation state is reset when RoomMgr.isShowAnition is false, before the
        // server time is synced.
        if (!Singleton<RoomMgr>.Instance.isShowAnition)
        {
            UIGame game = UIFormManager.GetForm<UIGame>();
            if (game)
            {
                game.ReSetShowAnition();
            }
        }

        Singleton<ServerTime>.Instance.SyncTime(packData.time, packData.timezone);
    }
    //被踢下线（预留逻辑）
    public void OnLogoutRes(Pack pack)
    {
        GameProtocol.Logout_Res packData = pack.GetMessage<GameProtocol.Logout_Res>();

        // Client.HasBeTick runs before the message, which goes through ShowErrorCode with the
        // reply's code.
        Singleton<GameSystem>.Instance.mClient.HasBeTick();

        ShowErrorCode(StringUtility.Localize(20000203, "账号再其他地方登陆。"), packData.code);
    }

	public void OnHearBeatReq(Pack pack)
	{
		// The server's heartbeat request is answered immediately with an empty HearBeat_Res; no
		// field of the request is read.
		GameProtocol.HearBeat_Res packData = new GameProtocol.HearBeat_Res();
		
		NetUtility.Send<GameProtocol.HearBeat_Res>(packData, -1, 20, string.Empty);
	}

	public void OnCPingRes(Pack pack)
	{
		// Walks from Anchor_Center to its UISystem child, then to the UISystem component, and
		// stops quietly at the first missing link.
		GameObject ProcObj = GameObject.Find("Anchor_Center");
		if (ProcObj != null)
		{
			Transform UISystemParent = ProcObj.transform.Find("UISystem");
			if (UISystemParent)
			{
				GameObject UISystemObj = UISystemParent.gameObject;
				if (UISystemObj != null)
				{
					UISystem UIProc = UISystemObj.GetComponent<UISystem>();
					if (UIProc != null)
					{
						UIProc.RushPingPic();
					}
				}
			}
		}
	}

    /////////保险相关////////
    public void OnInsuranceBegin(Pack pack)
    {
        GameProtocol.InsuranceBegin packData = pack.GetMessage<GameProtocol.InsuranceBegin>();
        if (packData.code == 0)
        {
            Singleton<RoomMgr>.Instance.OnInsuranceBegin(pack.RoomIdx, packData);
        }
        else
        {
            // A failed insurance start closes the tips in the room before the error is shown.
            Singleton<RoomMgr>.Instance.NoteCloseITTips(pack.RoomIdx);
            ShowErrorCode(StringUtility.Localize(20000260, "本轮无法购买保险"), packData.code);
        }
    }

    public void OnInsuranceTimeOut(Pack pack)
    {
        Singleton<RoomMgr>.Instance.OnInsuranceEnd(pack.RoomIdx);
    }

    public void OnInsuranceSettle(Pack pack)
    {
        GameProtocol.InsuranceSettle packData = pack.GetMessage<GameProtocol.InsuranceSettle>();
        if (packData.code == 0)
        {
            Singleton<RoomMgr>.Instance.NoteInsuranceSettle(pack.RoomIdx, packData.player_id, packData.result, packData.time);
        }
    }

    public void OnInsuranceConFirmRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.InsuranceConFirm_Res packData = pack.GetMessage<GameProtocol.InsuranceConFirm_Res>();
        // Codes 0 and 1 are both accepted. code == 1 is passed as a flag, and the final true marks
        // this as the local player's reply.
        if (packData.code == 0 || packData.code == 1)
        {
            Singleton<RoomMgr>.Instance.ShowInsuranceBuy(pack.RoomIdx, packData.buy_outs, packData.buy_num, packData.payment_num, packData.code == 1, true);
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000257, "操作失败"), packData.code);
        }
    }

    public void OnInsuranceConfirm(Pack pack)
    {
        GameProtocol.InsuranceConfirm packData = pack.GetMessage<GameProtocol.InsuranceConfirm>();        
        // The broadcast uses the same call with false. With code 1 it also shows the localized
        // notice 玩家已放弃购买保险 (the player gave up buying insurance).
        Singleton<RoomMgr>.Instance.ShowInsuranceBuy(pack.RoomIdx, packData.buy_outs, packData.buy_num, packData.payment_num, packData.code == 1, false);
        if (packData.code == 1)
        {
            HUDInfo.ShowErrorMsg(StringUtility.Localize(20000258, "玩家已放弃购买保险"));
        }
    }

    public void OnInsuranceChangeOutsRes(Pack pack)
    {
        GameProtocol.InsuranceChangeOuts_Res packData = pack.GetMessage<GameProtocol.InsuranceChangeOuts_Res>();
        if (packData.code == 0)
        { 
        
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000257, "操作失败"), packData.code);
        }
    }

    public void OnInsuranceChangeOuts(Pack pack)
    {
        GameProtocol.InsuranceChangeOuts packData = pack.GetMessage<GameProtocol.InsuranceChangeOuts>();        
        Singleton<RoomMgr>.Instance.OnInsuranceChangeOuts(pack.RoomIdx, packData.lst_outs);
    }

    public void OnInsuranceChangeNumRes(Pack pack)
    {
        GameProtocol.InsuranceChangeNum_Res packData = pack.GetMessage<GameProtocol.InsuranceChangeNum_Res>();
        if (packData.code == 0)
        { 
        
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000257, "操作失败"), packData.code);
        }
    }

    public void OnInsuranceChangeNum(Pack pack)
    {
        GameProtocol.InsuranceChangeNum packData = pack.GetMessage<GameProtocol.InsuranceChangeNum>();
        Singleton<RoomMgr>.Instance.OnInsuranceChangeBuyValue(pack.RoomIdx, packData.buy_num);
    }

    public void OnInsuranceApplyDelayRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.InsuranceApplyDelay_Res packData = pack.GetMessage<GameProtocol.InsuranceApplyDelay_Res>();
        if (packData.code == 0)
        {
            // The reply passes next_delay_cost; the broadcast OnInsuranceApplyDelay passes -1 in
            // that place.
            Singleton<RoomMgr>.Instance.NoteAddInsuranceTime(pack.RoomIdx, packData.timeout, packData.next_delay_cost);
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000257, "操作失败"), packData.code);
        }
    }

    public void OnInsuranceApplyDelay(Pack pack)
    {
        GameProtocol.InsuranceApplyDelay packData = pack.GetMessage<GameProtocol.InsuranceApplyDelay>();
        Singleton<RoomMgr>.Instance.NoteAddInsuranceTime(pack.RoomIdx, packData.timeout, -1);
    }

    public void OnShowPubPokerRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ShowPubPoker_Res packData = pack.GetMessage<GameProtocol.ShowPubPoker_Res>();
        if (packData.code != 0)
        {
            ShowErrorCode(StringUtility.Localize(20000257, "操作失败"), packData.code);

            // On failure, the check-next control on the game form is also hidden.
            UIGame uiGame = UIFormManager.GetForm<UIGame>();
            if(uiGame != null)
            {
                uiGame.HideCheckNext();
            }
        }
    }

    public void OnBCDeuceSeven(Pack pack)
    {
        GameProtocol.BCDeuceSeven packData = pack.GetMessage<GameProtocol.BCDeuceSeven>();
        Singleton<RoomMgr>.Instance.OnGetBCDeuceSevenMsg(pack.RoomIdx, packData);
    }

    public void OnRubApplyRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.RubApply_Res packData = pack.GetMessage<GameProtocol.RubApply_Res>();
        if (packData.code != 0)
        {
            ShowErrorCode(StringUtility.Localize(20000257, "操作失败"), packData.code);
        }
    }

    public void OnRubBegin(Pack pack)
    {
        GameProtocol.RubBegin packData = pack.GetMessage<GameProtocol.RubBegin>();
        if (packData.code != 0)
        {
            ShowErrorCode(StringUtility.Localize(20000320, "搓牌失败"), packData.code);
        }
        else
        {
            Singleton<RoomMgr>.Instance.OnGetShowRubInfo(pack.RoomIdx, packData);
        }
    }

    public void OnRubTimeOut(Pack pack)
    {
        GameProtocol.RubTimeOut packData = pack.GetMessage<GameProtocol.RubTimeOut>();
        if (packData.code != 0)
        {
            ShowErrorCode(StringUtility.Localize(20000320, "搓牌失败"), packData.code);
        }
        else
        {
            // A time-out, a successful own show (OnRubShowCardRes) and the show broadcast all end
            // in RoomMgr.OnRubTimeOut.
            Singleton<RoomMgr>.Instance.OnRubTimeOut(pack.RoomIdx);
        }
    }

    public void OnRubChangeCardPosRes(Pack pack)
    {
        GameProtocol.RubChangeCardPos_Res packData = pack.GetMessage<GameProtocol.RubChangeCardPos_Res>();
        if (packData.code != 0)
        {
            ShowErrorCode(StringUtility.Localize(20000320, "搓牌失败"), packData.code);
        }
    }

    public void OnRubChangeCardPos(Pack pack)
    {
        GameProtocol.RubChangeCardPos packData = pack.GetMessage<GameProtocol.RubChangeCardPos>();
        Singleton<RoomMgr>.Instance.OnGetNewRubPos(pack.RoomIdx, packData);
    }

    public void OnRubShowCardRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.RubShowCard_Res packData = pack.GetMessage<GameProtocol.RubShowCard_Res>();
        if (packData.code != 0)
        {
            ShowErrorCode(StringUtility.Localize(20000257, "操作失败"), packData.code);
        }
        else
        {
            Singleton<RoomMgr>.Instance.OnRubTimeOut(pack.RoomIdx);
        }
    }

    public void OnRubShowCard(Pack pack)
    {
        // The broadcast's payload is not decoded; only the room index is used.
        Singleton<RoomMgr>.Instance.OnRubTimeOut(pack.RoomIdx);
    }

    // 排队登录  
    public void OnLoginQueueRes(Pack pack)
    {
        GameProtocol.LoginQueue_Res packData = pack.GetMessage<GameProtocol.LoginQueue_Res>();        
        // 601000 means the player is still queued. 0 means the queue is over. Any other code is an
        // error.
        if (packData.code == 601000)
        {
            // The wait block stays up while the player is queued and is hidden only when the queue
            // ends with code 0.
            m_client.mLoginMgr.OnOnLoginQueueRes(packData.limit_a, packData.limit_b, packData.scan_cd, packData.curr_set);
        }
        else if(packData.code == 0)
        {
            UIWaitBlock.HideUI();
            m_client.mLoginMgr.OnCancelQueue();
        }
        else
        {
            ShowErrorCode(StringUtility.Localize(20000257, "操作失败"), packData.code);
        }
    }

    public void OnLoginQueue(Pack pack)
    {
        GameProtocol.LoginQueue packData = pack.GetMessage<GameProtocol.LoginQueue>();
        // Queue movement passes only move_set to the login manager.
        m_client.mLoginMgr.OnLoginQueueChange(packData.move_set);
    }

    public void OnClubNoticSelfHelpRes(Pack pack)
    {
        UIWaitBlock.HideUI();
        GameProtocol.ClubNoticSelfHelp_Res packData = pack.GetMessage<GameProtocol.ClubNoticSelfHelp_Res>();
        if (packData.code != 0)
        {
            ShowErrorCode(StringUtility.Localize(20000358, "推送消息发送失败"), packData.code);
        }
        else
        {
            // Success notifies UIClubNote only if the form manager returns it.
            UIClubNote uiClubNote = UIFormManager.GetForm<UIClubNote>();
            if(uiClubNote != null)
            {
                uiClubNote.OnSendNoteSuccess();
            }
        }
    }
}
