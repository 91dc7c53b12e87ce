/*
 * Drives the club, member card, analysis, news, charge, share, record and minor display pieces of
 * the client as a player would, and checks the labels shown, the requests the server and the
 * platform activity received, and the state kept in managers. Most tests first build server-side
 * state through separate Device connections (a club, a member, an invitation table, stacked
 * cards), then log in and walk the screens by path. Helpers handle the repeated routes: reaching
 * the member list and a card, entering a table by invitation, playing and ending one hand, finding
 * a news row and reading a label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Profiles, analysis, news, charge, share and the rest, P1-P8, as the UnityPlayer runs them.</summary>
    public class ProfileJobTests : JobTest
    {
        const string Box = "Anchor_Center_Up/UIMessageBox";
        const string Card = "Anchor_Center/UIMember_info";
        const string Analysis = "Anchor_Center/UIAnalysis";
        const string Game = "Anchor_Center/UIGame";

        /// <summary>
        /// The room manager singleton; it holds the current room, the seat and the game status the
        /// waits poll.
        /// </summary>
        static RoomMgr Mgr
        {
            get { return Singleton<RoomMgr>.Instance; }
        }

        /// <summary>
        /// The club "Aces" of 13900000001, made on a device of his before he logs in here; with a member,
        /// the founder turns approval off and a device of 13900000002 joins. Gives the club's id.
        /// </summary>
        int FoundersClub(bool withMember)
        {
            // The founder's device is disposed before the member's connects, so at most one device
            // is online at a time.
            int clubId;
            using (Device founder = new Device(server.Port, "m8613900000001"))
            {
                founder.Send(new CreateClub_Req { club_name = "Aces", club_city = 1 });
                clubId = founder.Wait<CreateClub_Res>().clubinfo.club_id;
                // The intro carries the [b] markup; P6 shows that copying the intro yields the
                // text without it.
                founder.Send(new ModifyClubInfo_Req { club_id = clubId, create_switch = -1, intro = "[b]周五晚八点开局" });
                founder.Wait<ModifyClubInfo_Res>();
                if (withMember)
                {
                    founder.Send(new ModifyClubInfo_Req { club_id = clubId, create_switch = 0 });
                    founder.Wait<ModifyClubInfo_Res>();
                }
            }
            if (withMember)
            {
                using (Device member = new Device(server.Port, "m8613900000002"))
                {
                    member.Send(new ApplyClub_Req { club_id = clubId });
                    // Approval is off, so the apply is accepted at once with code 0 and no
                    // approval step.
                    Assert.Equal(0, member.Wait<ApplyClub_Res>().code);
                }
            }
            return clubId;
        }

        // From the lobby, once the club's members came after the login: the club, its info page, the
        // members (the founder first).
        void OpenMembers(int clubId)
        {
            // The member list must hold both accounts before the club is tapped, or the member
            // grid would be incomplete.
            Until(() => UnityPlayer.Player.Find("Anchor_Center/UILobby/uiClub_Have/ClubGrid/" + clubId) != null && ClubManager.Instance.GetClubMemberList(clubId) != null && ClubManager.Instance.GetClubMemberList(clubId).Count == 2);
            Tap("Anchor_Center/UILobby/uiClub_Have/ClubGrid/" + clubId);
            Tap("Anchor_Center/UIClub/uiClub_Chat/btnInfo");
            Until(() => Screen().Contains("uiClub_Admin/ClubName"));
            Tap("Anchor_Center/UIClub/uiClub_Admin/btnGoMember");
            // Waits for row 0001, the second member, so both rows exist before a card is opened.
            Until(() => Screen().Contains("uiClub_Member/Drag/grid/0001/ul_Name"));
        }

        // The member card of the member list's row (0 the founder).
        void OpenCard(int row)
        {
            // Row names are "000" plus the index, so this path holds only for rows 0 to 9.
            Tap("Anchor_Center/UIClub/uiClub_Member/Drag/grid/000" + row + "/btnMemberInfo");
            Until(() => UIFormManager.IsActive<UIMember_info>());
        }

        // Logs in with a pending invitation and waits for the table.
        void EnterByInvitation(string phone, int code)
        {
            // Syncs the client clock to the current UTC second with a +8 offset before logging in.
            Singleton<ServerTime>.Instance.SyncTime((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 8);
            // The code is set before the login screen, so the login that follows takes the player
            // straight into that table.
            LoginMgr.iTempInvitationCode = code;
            UntilLoginScreen();
            Type("Anchor_Center/UILogin/edUserName", phone);
            Type("Anchor_Center/UILogin/edPassword", "secret");
            Tap("Anchor_Center/UILogin/OnClickLogin");
            // The form alone is not enough: the room id must be set too, i.e. not -1.
            Until(() => UIFormManager.IsActive<UIGame>() && Mgr.CurrentRoomid != -1);
        }

        // Sits in the first seat with the smallest buy-in, starts, and checks or calls to the end of one
        // hand against the bot.
        void PlayOneHand()
        {
            // Makes the bot act quickly; the long delay before the next hand keeps the table at
            // settlement after the hand played.
            server.BotDelayMs = 50;
            server.NextHandDelayMs = 60000;
            Tap(Game + "/PlayerItem0/goSitDown");
            Tap(Game + "/goAddBet/btnSureBuy");
            // Takes the smallest buy-in and waits for the seat index to stop being -1 before
            // starting.
            Until(() => Mgr.PlayerMainIsSitDown() != -1);
            Tap(Game + "/btnBegin");
            string checkOrCall = Game + "/mPlayeRiseInfoV/goCheckOrCall";
            Until(() =>
            {
                // Taps check or call only when it is the main role's turn and the button exists.
                // The wait repeats this until the hand reaches settlement.
                if (Mgr.isMainRoleOper() && UnityPlayer.Player.Find(checkOrCall) != null) Tap(checkOrCall);
                return Mgr.GetCurrentGameStatus() == GameStatus.SETTLEMENT;
            }, 20);
        }

        // The host ends the game: the statistics of the room.
        void Dismiss()
        {
            // Ending the game asks for confirmation and then shows the end notice; each needs OK
            // before the statistics open.
            Tap(Game + "/OnClickDismiss");
            Tap(Box + "/btnOK");
            Until(() => Screen().Contains("时间到，牌局结束."));
            Tap(Box + "/btnOK");
            Until(() => UIFormManager.IsActive<UIStatistics>());
        }

        // The poker news row whose text holds that, or null.
        static string NewsRow(string text)
        {
            UIPokerNews news = UIFormManager.GetForm<UIPokerNews>();
            // Returns null when the news form is not open or no row's text matches; otherwise the
            // first match in child order.
            NewTipsItem item = news == null ? null : news.grInfo.GetComponentsInChildren<NewTipsItem>().FirstOrDefault(i => i.lbInfo.text.Contains(text));
            // The path uses the row object's own name, since row names are not known in advance.
            return item == null ? null : "Anchor_Center/UIPokerNews/grInfo/" + item.name;
        }

        string Label(string path)
        {
            GameObject go = UnityPlayer.Player.Find(path);
            // Null means the object is not on screen; an object found is expected to carry a
            // UILabel.
            return go == null ? null : go.GetComponent<UILabel>().text;
        }

        [Fact]
        public void P1_MemberCardSetsChangesAndDeletesARemarkWithATagAndShowsAchievementsAndClubs()
        {
            int clubId = FoundersClub(true);
            LoginAs("13900000001");
            OpenMembers(clubId);
            OpenCard(1);
            // Row 1 is the member 13900000002, whose player id is 10002; no remark yet shows 无.
            Assert.Equal("ID:10002", Label(Card + "/ul_MemberID"));
            Assert.Equal("备注：无", Label(Card + "/ul_MemberNick"));

            Tap(Card + "/btnMemoPrompt");
            // Two frames let the input popup finish opening before typing.
            Frames(2);
            Type("Anchor_Center_Up/UIMessageInput/inRemark", "Fish");
            Tap("Anchor_Center_Up/UIMessageInput/grTags/tag3");
            Tap("Anchor_Center_Up/UIMessageInput/btnOK");
            Until(() => Label(Card + "/ul_MemberNick") == "备注：Fish");
            Assert.NotNull(UnityPlayer.Player.Find(Card + "/us_Tag"));
            // Tag 3 shows the tag sprite in this colour: red 255, green 204, blue 0, divided by
            // 255.
            Assert.Equal(new Color(255 / 255f, 204 / 255f, 0), UIFormManager.GetForm<UIMember_info>().us_Tag.color);

            Tap(Card + "/btnMemoPrompt");
            Frames(2);
            // Reopened, the popup is filled with the current remark and its tag, so the second
            // edit changes an existing remark.
            Assert.Contains("UIMessageInput/inRemark input=\"Fish\"", Screen());
            Assert.Contains("grTags/tag3 toggle=on", Screen());
            Type("Anchor_Center_Up/UIMessageInput/inRemark", "Shark");
            Tap("Anchor_Center_Up/UIMessageInput/grTags/tag5");
            Tap("Anchor_Center_Up/UIMessageInput/btnOK");
            Until(() => Label(Card + "/ul_MemberNick") == "备注：Shark");
            SetRemarks_Req set = server.Received.Last(p => p.Name == "SetRemarks_Req").GetMessage<SetRemarks_Req>();
            // The last request carries role 10002, the new remark and tag 5, which is how the
            // server learns of the change.
            Assert.Equal(new object[] { 10002, "Shark", 5 }, new object[] { set.role_id, set.remarks, set.tag_id });

            // a gift of gold: an amount is asked for, then 300 go from me to the member
            using (Device member = new Device(server.Port, "m8613900000002"))
            {
                const string Gift = Card + "/UIPresent";
                int gold = AvatarUtility.GetPlayerGold();
                // OK with no amount is refused with a prompt, before any request.
                Tap(Card + "/btnPresent");
                Tap(Gift + "/btnOK");
                Until(() => Screen().Contains("请输入赠送数量"));
                Type(Gift + "/inNum", "300");
                Tap(Gift + "/btnOK");
                Until(() => Screen().Contains("赠送成功"));
                // Member gold is checked against this account's gold, which assumes both start
                // equal: 300 more after the gift.
                Assert.Equal(gold + 300, member.Wait<PropsChange>().newnum);     // every account starts with the same gold
                Assert.Equal(0, member.Wait<Present_Notice>().code);
                // The giver's gold drops by the same 300, and the gift popup shows the new amount.
                Until(() => AvatarUtility.GetPlayerGold() == gold - 300);
                Tap(Card + "/btnPresent");
                Assert.Equal(StringUtility.ToCurrency(gold - 300), Label(Gift + "/lbMoney"));
                Tap(Gift + "/btnCancel");
            }

            Tap(Card + "/btnHonor");
            Until(() => Screen().Contains("UIHonorDetails/ul_MemberID \"ID: 10002\""));
            Assert.Contains("UIHonorDetails/ul_MemberNick \"备注：Shark\"", Screen());
            // The details page covers the card, so it must be closed before the card's next button
            // can be tapped.
            Tap("Anchor_Center/UIHonorDetails/btnBack");   // the full-screen details cover the card
            Until(() => !UIFormManager.IsActive<UIHonorDetails>());
            Tap(Card + "/btnHaveClub");
            Until(() => Screen().Contains("UIClubList/ClubList/0000ClubInfo(Clone)/ul_Name \"Aces\""));

            // Back at the next login, the remarks list (its opener is not in the project) deletes it.
            ZSDK.Instance.ZSDKLogout();
            LoginAs("13900000001");
            Until(() => ClubManager.Instance.GetClubMemberList(clubId) != null && ClubManager.Instance.GetClubMemberList(clubId).Count == 2);
            // Opened directly through the UnityPlayer; the member list must be loaded first so the
            // row for 10002 exists.
            UnityPlayer.Player.Open("UIRemarks", console);
            // The row name is the player id padded to ten digits.
            string row = "Anchor_Center/UIRemarks/grItems/0000010002";
            Assert.Equal("备注：Shark", Label(row + "/ul_Remarks"));
            Assert.NotNull(UnityPlayer.Player.Find(row + "/us_Tag"));
            Tap(row + "/btnDeletRemark");
            Tap(Box + "/btnOK");
            // The delete asks for confirmation and, once done, shows no remark and no tag.
            Until(() => Label(row + "/ul_Remarks") == "备注：无");
            Assert.Null(UnityPlayer.Player.Find(row + "/us_Tag"));
            Until(() => FriendMgr.Instance.GetRemarkByPlayerID(10002) == null);
            set = server.Received.Last(p => p.Name == "SetRemarks_Req").GetMessage<SetRemarks_Req>();
            // Deleting sends an empty remark (null read as empty) with tag 0.
            Assert.Equal(new object[] { 10002, "", 0 }, new object[] { set.role_id, set.remarks ?? "", set.tag_id });
        }

        [Fact]
        public void P2_AnalysisShowsDashesForAPlayerWithoutHandsAndTheFiguresOfOneWithHands()
        {
            int clubId = FoundersClub(true);
            LoginAs("13900000001");
            OpenMembers(clubId);
            OpenCard(1);
            Tap(Card + "/btnAnalysis");
            Until(() => Label(Analysis + "/lbCreater") == "player10002");
            // With no hands played, game and hand counts are 0 and the two rates show a dash
            // instead of 0%.
            Assert.Equal(new[] { "ID:10002", "0", "0", "-", "-" }, new[] { "lbID", "lbTG", "lbTH", "lbVPIP", "lbWR" }.Select(l => Label(Analysis + "/" + l)));
            Tap(Analysis + "/OnClickCheckCareer");
            Assert.Contains("tbItem/0001uiCareerItem(Clone)/lbDoing \"0%\"", Screen());
            // Back closes the career panel first, then the analysis; the card stays as it was.
            Tap(Analysis + "/OnBack");
            // The first back closes only the career panel, leaving the analysis open.
            Assert.Null(UnityPlayer.Player.Find(Analysis + "/goCareer"));
            Tap(Analysis + "/OnBack");
            Assert.False(UIFormManager.IsActive<UIAnalysis>());
            Assert.Equal("ID:10002", Label(Card + "/ul_MemberID"));

            // Signed out on the platform, he comes back through a table's invitation and plays a hand.
            ZSDK.Instance.ZSDKLogout();
            EnterByInvitation("13900000001", 555501);
            // The cards are stacked before the hand starts, so the deal below uses them in this
            // order.
            server.StackedCards.AddRange(new[] { 21, 32, 23, 31, 144, 134, 124, 114, 104 });   // both play the board's royal flush: a hand won each
            PlayOneHand();
            Dismiss();
            // At the engine's default frame rate (-1) the rates are written at once and stay.
            int rate = Application.targetFrameRate;
            Application.targetFrameRate = -1;
            try
            {
                // Taps whichever of shark and fish belongs to player10001, since which one gets
                // each title is not fixed here.
                Tap("Anchor_Center/UIStatistics/" + (Label("Anchor_Center/UIStatistics/lbShark") == "player10001" ? "OnClickShark" : "OnClickFish"));
                Until(() => Label(Analysis + "/lbCreater") == "player10001");
                Assert.Equal(new[] { "ID:10001", "1", "1", "1" }, new[] { "lbID", "lbTG", "lbTH", "lbHpD" }.Select(l => Label(Analysis + "/" + l)));
                // The two rates may not be written in the first frame, so the check waits for
                // them.
                Until(() => Label(Analysis + "/lbVPIP").EndsWith("%") && Label(Analysis + "/lbWR") == "100%");
                string vpip = Label(Analysis + "/lbVPIP");
                // Three more frames must leave the figures unchanged.
                Frames(3);
                Assert.Equal(new[] { vpip, "100%" }, new[] { "lbVPIP", "lbWR" }.Select(l => Label(Analysis + "/" + l)));
            }
            finally
            {
                // Restored in finally, so a failed assert does not leave the frame rate changed
                // for later tests.
                Application.targetFrameRate = rate;
            }
            Tap(Analysis + "/OnClickCheckCareer");
            // After one hand, the career row shows 1% rather than 0%.
            Assert.Contains("tbItem/0001uiCareerItem(Clone)/lbDoing \"1%\"", Screen());
        }

        [Fact]
        public void P3_NewsLetsTheHostAcceptAndRefuseEnterRequestsAndAcceptAHigherBuyInLimit()
        {
            EnterByInvitation("13900000001", 555501);
            // Locking makes the room need the host's approval for strangers; the wait checks the
            // stranger option took effect.
            Tap(Game + "/OnClickLock");
            Until(() => Mgr.GetRoomInfoByRoomID().option.stranger);
            using (Device b = new Device(server.Port, "m8613900000002"))
            using (Device c = new Device(server.Port, "m8613900000003"))
            {
                b.Send(new EnterRoom_Req { invitation_code = 555501 });
                // 202030 means the entry is pending: the host gets a note and a news row to
                // answer.
                Assert.Equal(202030, b.Wait<EnterRoom_Res>().code);
                Until(() => Screen().Contains("UIMessagrNote/lbNote \"房间:[00ccff]player10001的牌局[-]有新的申请。\""));
                Tap("Anchor_Center_Up/UIMessagrNote");
                Until(() => UIFormManager.IsActive<UIPokerNews>());
                string row = "Anchor_Center/UIPokerNews/grInfo/0DoingItem00";
                Assert.Contains("[4bb9cc]player10002[-]", Label(row + "/lbInfo"));
                Assert.Equal("牌局消息(1)", Label("Anchor_Center/UIPokerNews/lbTab1"));
                Tap(row + "/btnAgree");
                Assert.Equal(0, b.Wait<ApplyEnterRoom>().code);
                // The answered request moves from the pending rows to the message rows with its
                // result.
                Assert.Equal("已同意", Label("Anchor_Center/UIPokerNews/grInfo/1NoteMessage00/lbResult"));

                c.Send(new EnterRoom_Req { invitation_code = 555501 });
                Until(() => UnityPlayer.Player.Find(row) != null);
                Assert.Contains("[4bb9cc]player10003[-]", Label(row + "/lbInfo"));
                Tap(row + "/btnRefuse");
                Assert.NotEqual(0, c.Wait<ApplyEnterRoom>().code);
                // The order of the two message rows is not fixed, so the results are sorted before
                // comparing.
                Assert.Equal(new[] { "已同意", "已拒绝" }, new[] { 0, 1 }.Select(i => Label("Anchor_Center/UIPokerNews/grInfo/1NoteMessage0" + i + "/lbResult")).OrderBy(r => r));
                // No pending row is left once both requests are answered.
                Assert.Null(UnityPlayer.Player.Find(row));

                // Let in, the first one enters; the refused one is asked about again.
                b.Send(new EnterRoom_Req { invitation_code = 555501 });
                Assert.Equal(0, b.Wait<EnterRoom_Res>().code);
                c.Send(new EnterRoom_Req { invitation_code = 555501 });
                // The refused player is pending again with 202030, while the accepted one enters
                // with code 0.
                Assert.Equal(202030, c.Wait<EnterRoom_Res>().code);

                // In the room, the first one asks for a higher buy-in limit: agreed, it is his.
                b.Send(new ApplyMaxBuy_Req { newMax = 400 }, Mgr.CurrentRoomid);
                string ask = null;
                // Polls until the news row with this text appears; the wait also stores its path
                // in ask.
                Until(() => (ask = NewsRow("总带入提升为:[00ccff]400[-]")) != null);
                Assert.NotNull(UnityPlayer.Player.Find(ask + "/btnModify"));
                Tap(ask + "/btnAgree");
                // The device receives the host's new limit of 400 after the host agrees.
                Assert.Equal(400, b.Wait<HOSetRoleMaxBuy>().new_maxbuy);
            }
        }

        [Fact]
        public void P4_ChargeRowsAskTheSdkToPayAndTheUnpaidOrderIsShown()
        {
            // No member is needed; only the founder's club and its star page lead to the charge
            // list.
            int clubId = FoundersClub(false);
            LoginAs("13900000001");
            Until(() => UnityPlayer.Player.Find("Anchor_Center/UILobby/uiClub_Have/ClubGrid/" + clubId) != null);
            Tap("Anchor_Center/UILobby/uiClub_Have/ClubGrid/" + clubId);
            Tap("Anchor_Center/UIClub/uiClub_Chat/btnInfo");
            Tap("Anchor_Center/UIClub/uiClub_Admin/btnGoStar");
            Tap("Anchor_Center/UIClub/uiClub_Star/btnRecharge");
            string row = "Anchor_Center/UICharge/uiChargeItemList/0001uiChargeItem(Clone)";
            Until(() => UnityPlayer.Player.Find(row) != null);
            // Row 0001 is the second charge item: 300 diamonds plus 30 free, for 30.
            Assert.Equal(new[] { "300钻石", "赠送30钻石", "￥ 30" }, new[] { "ul_Name", "ul_Desc", "ul_Num" }.Select(l => Label(row + "/" + l)));
            Assert.Equal("100", Label("Anchor_Center/UICharge/lbDiamondMine"));

            Tap(row + "/btnChargeItem");
            Until(() => UIFormManager.IsActive<UIMessageBox>());
            // The box about a pending earlier order still comes after the pay request, which the
            // platform activity recorded.
            Assert.Equal("请等待上笔订单处理完成！", Label(Box + "/lbContent"));
            Dictionary<string, object> pay = UnityPlayer.Player.Activity.Requests.Last();
            // The pay request carries the item id 2, the role 10001 and the price 30, as strings.
            Assert.Equal(new object[] { "sPay", "2", "10001", "30" }, new[] { "uri", "id", "roleid", "price" }.Select(k => pay[k]));
            Tap(Box + "/btnOK");
            // No diamonds are added, since only the order was requested.
            Assert.Equal("100", Label("Anchor_Center/UICharge/lbDiamondMine"));
        }

        [Fact]
        public void P5_AnalysisScreenshotIsSharedToEachChannelThroughTheSdk()
        {
            int clubId = FoundersClub(true);
            LoginAs("13900000001");
            OpenMembers(clubId);
            OpenCard(1);
            Tap(Card + "/btnAnalysis");
            Until(() => Label(Analysis + "/lbCreater") == "player10002");
            // Requests before this point are skipped, so only the five shares are compared.
            int before = UnityPlayer.Player.Activity.Requests.Count;
            foreach (string channel in new[] { "OnClickWeixin", "OnClickCircle", "OnClickQQ", "OnClickQQZone", "OnClickFacebookShare" })
            {
                Tap(Analysis + "/OnClickShare");
                Until(() => UIFormManager.IsActive<UIShare>());
                Tap(Analysis + "/UIShare/" + channel);
                // Each channel closes the share panel, so the next loop can reopen it.
                Until(() => !UIFormManager.IsActive<UIShare>());
            }
            List<Dictionary<string, object>> shares = UnityPlayer.Player.Activity.Requests.Skip(before).ToList();
            Assert.Equal(new[] { "sendWXImage", "sendWXImage", "sendBitmapAndWordsToFriends", "sendBitmapAndWordsToQzone", "sendFBPhoto" }, shares.Select(r => r["uri"]));
            // Both WeChat shares use sendWXImage; the flag tells a friend (0) from the timeline
            // (1).
            Assert.Equal(new object[] { "0", "1" }, shares.Take(2).Select(r => r["isTimelineCb"]));
            Assert.Equal(new object[] { "德友圈", "德友圈分享", "0" }, new[] { "title", "summary", "isText" }.Select(k => shares[2][k]));
            // Each share carries a screenshot under bmp.
            Assert.All(shares, r => Assert.True(r.ContainsKey("bmp")));
            // Sharing leaves the analysis open.
            Assert.True(UIFormManager.IsActive<UIAnalysis>());
        }

        [Fact]
        public void P6_CaptureOnBackAndThePokerRecordsOfBookmarkedHands()
        {
            FoundersClub(false);
            // A third account joins through search, so the club must exist before login; the club
            // id is not needed.
            LoginAs("13900000003");
            Tap("Anchor_Center/UILobby/uiClub_None/btnJoinClub");
            Type("Anchor_Center/UIClub/uiClub_Join/uin_Search", "Aces");
            Tap("Anchor_Center/UIClub/uiClub_Join/btnSearch");
            Until(() => UnityPlayer.Player.Find("Anchor_Center/UIClub/uiSearch/grid/0000") != null);
            Tap("Anchor_Center/UIClub/uiSearch/grid/0000");
            string info = "Anchor_Center/UIClub/uiClub_SearchInfo";
            Until(() => Label(info + "/ul_ClubName") == "Aces");
            // The intro is the label whose text can be selected and copied.
            UIClub_SearchInfo page = UIFormManager.GetForm<UIClub>().uiClub_SearchInfo;
            // The intro label and the selectable label are the same object, so copying copies the
            // intro.
            Assert.Same(page.SelectLabel.GetComponent<UILabel>(), page.ul_ClubAbout);
            Frames(2);
            Tap(info + "/SelectLabel");
            Tap(info + "/SelectLabel/OnClickCopy");
            // The copied text lacks the [b] markup the intro was saved with.
            Assert.Equal("周五晚八点开局", NGUITools.clipboard);

            // Back covers the switch with a capture of the screen, which leaves after its animation.
            Tap(info + "/btnBack");
            // The capture overlay appears at once on back, before any frame passes.
            Assert.NotNull(UnityPlayer.Player.Find("Anchor_Center_Up/UICaptureScreenshot"));
            UITexture shown = UnityPlayer.Player.Find("Anchor_Center_Up/UICaptureScreenshot").GetComponent<UICaptureScreenshot>().texCaptureScreenshot;
            Until(() => shown.mainTexture != null);
            Texture capture = shown.mainTexture;
            Until(() => UnityPlayer.Player.Find("Anchor_Center_Up/UICaptureScreenshot") == null);
            // Unity's == treats a destroyed object as null, so true means the texture was
            // destroyed with the overlay.
            Assert.True(capture == null);   // the capture's texture went with the overlay
            // Behind the overlay, the page returned to the search results.
            Assert.NotNull(UnityPlayer.Player.Find("Anchor_Center/UIClub/uiSearch/grid/0000"));

            // At a table, the hand just played is bookmarked in the review; the records page lists it.
            ZSDK.Instance.ZSDKLogout();
            EnterByInvitation("13900000003", 555501);
            PlayOneHand();
            Tap(Game + "/spReview");
            Until(() => UnityPlayer.Player.Find(Game + "/mReview/tgCollect") != null);
            // Two frames let the review panel finish opening before its toggle is tapped.
            Frames(2);
            Tap(Game + "/mReview/tgCollect");
            Until(() => Screen().Contains("HUDInfo/lbMsg \"收藏成功\""));
            UnityPlayer.Player.Open("UIPokerRecord", console);
            string content = "Anchor_Center/UIPokerRecord/recordItem/lbContent";
            Until(() => Label(content) != "Loading...");
            // The record shows month-day and time, the room number and the hand number, which is
            // 1.
            Assert.Matches(@"^\d\d-\d\d \d\d:\d\d  牌局 \d+ 第 1 手$", Label(content));
            Tap("Anchor_Center/UIPokerRecord/OnClickBackBtn");
            Assert.False(UIFormManager.IsActive<UIPokerRecord>());
        }

        // A script's screen or piece as the UnityPlayer's open makes it (placeholder under Anchor_Center, or a form).
        T Open<T>() where T : Component
        {
            UnityPlayer.Player.Open(typeof(T).Name, console);
            // Returns the first T under Anchor_Center, whether the open placed a placeholder there
            // or a whole form.
            return GameObject.Find("Anchor_Center").GetComponentInChildren<T>();
        }

        // Steps frames for the time given.
        static void Wait(float seconds)
        {
            // Counts wall-clock time, not game time, and sleeps 5 ms between frames so waiting
            // does not spin.
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            while (sw.Elapsed.TotalSeconds < seconds)
            {
                PlayerLoop.Step();
                System.Threading.Thread.Sleep(5);
            }
        }

        [Fact]
        public void P7_BaccaratPiecesShowTheBigWinnerTheRoadTheLottoAndThePots()
        {
            LoginAs("13900000001");
            UIScore score = Open<UIScore>();
            score.OnUpdateBaccaratBroadInfo(new List<TopInfo> { new TopInfo { nickename = "Ann", win = 12345 } });
            Assert.Equal(new[] { "Ann", "12,345" }, new[] { "m_lblMaxUser", "m_lblMaxWin" }.Select(l => Label("Anchor_Center/UIScore/" + l)));
            score.OnUpdateBaccaratBroadInfo(new List<TopInfo>());
            // With an empty list the winner label shows the text null.
            Assert.Equal("null", Label("Anchor_Center/UIScore/m_lblMaxUser"));

            // The server's results, oldest first: the road shows the newest first.
            score.UpdateSmallMahjongInfo(new List<RESULT_TYPE> { RESULT_TYPE.PLAYER_WIN, RESULT_TYPE.TIE, RESULT_TYPE.PLAYER_WIN, RESULT_TYPE.BANKER_WIN });
            // Reversing player, tie, player, banker gives banker, player, tie, player: 庄闲和闲.
            Assert.Equal("庄闲和闲", Label("Anchor_Center/UIScore/m_mahJongBroad/lbSmall"));
            Tap("Anchor_Center/UIScore/UpdateRecentLotto");
            // The counts line sums the same four results: banker 1, player 2, tie 1.
            Assert.Equal("庄闲和闲\n庄 1  闲 2  和 1", Label("Anchor_Center/UIScore/m_mahJongBroad/lbRecent"));

            // The lotto pop-up of the newest result (the banker's): its icon, over the banker's side, gone
            // after a second (the sprites are the prefab's).
            score.m_playerIconSprite.AddRange(new[] { "banker", "player", "tie" }.Select(n => Resources.Load<Sprite>("Atlas/" + n)));
            Tap("Anchor_Center/UIScore/UpdateMaJongLottoWinPICSprites");
            Assert.Equal("banker", score.m_Icon.sprite.name);
            Assert.NotNull(UnityPlayer.Player.Find("Anchor_Center/UIScore/m_win"));
            Until(() => UnityPlayer.Player.Find("Anchor_Center/UIScore/m_win") == null);
            // After the pop-up is gone it stays at the position over the banker's side, 120, 10,
            // 0.
            Assert.Equal(new Vector3(120, 10, 0), score.m_win.transform.localPosition);

            score.bankerwinLine.PlayAnim(JIN_E_TYPE.PLAYER_WIN);
            // The line's sprite moves until it reaches y 40.
            Until(() => score.bankerwinLine.bksprtie.transform.localPosition.y == 40);

            // A bet area's pot: the debug label takes over above the room's bet unit (none out of a room).
            MahJongProjectCtrl pot = Open<MahJongProjectCtrl>();
            pot.OnRushPubChipAmount(1500);
            // The amount is shown with a thousands separator.
            Assert.Equal("1,500", Label("Anchor_Center/MahJongProjectCtrl/lblAmount"));
            pot.RushDebugPot(XIA_ZHU.BANKER, new List<int> { 100, 200 });
            // The debug pot sums the list, 100 + 200 = 300, and hides the normal amount label.
            Assert.Equal("300", Label("Anchor_Center/MahJongProjectCtrl/lblAmountDebug"));
            Assert.Null(UnityPlayer.Player.Find("Anchor_Center/MahJongProjectCtrl/lblAmount"));
            // Turning debug off hides the debug label too, so neither label remains.
            pot.SetDebugShow(false);
            Assert.Null(UnityPlayer.Player.Find("Anchor_Center/MahJongProjectCtrl/lblAmountDebug"));
            Assert.Equal(1, Singleton<XiazhuController>.Instance.GetHighest());
        }

        [Fact]
        public void P8_FrameAnimationsEffectsTipsAndAssetInfoDoWhatTheScreensAskOfThem()
        {
            LoginAs("13900000001");
            GameObject atlasHolder = new GameObject("Atlas");
            UIAtlas atlas = atlasHolder.AddComponent<UIAtlas>();
            // A bare atlas whose three sprites are named ani1, ani2 and ani3, so sprite names
            // built from the prefix resolve.
            atlas.spriteList = Enumerable.Range(1, 3).Select(i => new UISpriteData { name = "ani" + i }).ToList();

            // The chip-move animation: frames ani1..ani3 twice, then it and what it carries go.
            UISpritePlay play = Open<UISpritePlay>();
            UISprite playSprite = play.gameObject.GetComponent<UISprite>();
            playSprite.atlas = atlas;
            play.NamePrefix = "ani";
            play.Framerate = 20;
            play.Times = 2;
            GameObject carried = new GameObject("carried");
            play.lstDestoty.Add(carried);
            // With this flag set, the play object and everything in its list are destroyed after
            // the last round.
            play.isDestory = true;
            play.Play();
            Assert.True(play.IsPlaying());
            Until(() => playSprite.spriteName == "ani3");
            // Unity's == reports both destroyed objects as null.
            Until(() => play == null && carried == null);

            // Played by itself on its first showing (OnEnable, then Start): one frame a tick all the same.
            UISpritePlay auto = Open<UISpritePlay>();
            // Configured while inactive, so the activation below runs OnEnable and Start with
            // these settings.
            auto.gameObject.SetActive(false);
            auto.gameObject.GetComponent<UISprite>().atlas = atlas;
            auto.NamePrefix = "ani";
            auto.Framerate = 1;
            auto.AutoPlay = true;
            auto.gameObject.SetActive(true);
            Frames(1);
            PlayerLoop.AdvanceTime(1.5f);
            Frames(1);
            // 1.5 seconds at 1 frame a second still moves only one frame in one tick: ani1 to
            // ani2.
            Assert.Equal("ani2", auto.gameObject.GetComponent<UISprite>().spriteName);
            UnityEngine.Object.Destroy(auto.gameObject);
            // The destroyed object leaves the scene at the end of the frame, before the next piece
            // is opened.
            Frames(1);

            // A chip's flight after its frames, at the engine's default frame rate (-1): to its end, then gone.
            int rate = Application.targetFrameRate;
            try
            {
                Application.targetFrameRate = -1;
                UISpritePlay fly = Open<UISpritePlay>();
                fly.gameObject.GetComponent<UISprite>().atlas = atlas;
                fly.NamePrefix = "ani";
                fly.Framerate = 20;
                GameObject chip = new GameObject("chip");
                // Moves the chip to 300, 0, 0 over 0.2 seconds with a scale of 2, 2, 1; the chip
                // is destroyed at the end and the play stops.
                fly.PlayAndMove(chip, new Vector3(300, 0, 0), 0.2f, new Vector3(2, 2, 1));
                Until(() => chip.transform.localPosition == new Vector3(300, 0, 0));
                Until(() => chip == null);
                Assert.False(fly.IsPlaying());
                // Hidden while it plays, it stops there: the chip it carries goes too.
                fly.gameObject.SetActive(true);
                chip = new GameObject("chip");
                fly.PlayAndMove(chip, new Vector3(300, 0, 0), 0.2f, Vector3.one);
                Frames(1);
                // Hiding the player mid-flight ends it, and the chip is destroyed one frame later.
                fly.gameObject.SetActive(false);
                Frames(1);
                Assert.True(chip == null);
                Assert.False(fly.IsPlaying());

                // The emote animation: frames 2..3, moving to its end, then it goes with GoDestoty; the same
                // at the engine's default frame rate.
                foreach (int fps in new[] { rate, -1 })
                {
                    Application.targetFrameRate = fps;
                    PokerAction act = Open<PokerAction>();
                    // Read before playing, because the emote object is gone by the time the wait
                    // ends.
                    GameObject goDestroy = act.GoDestoty;
                    act.gameObject.GetComponent<UISprite>().atlas = atlas;
                    act.NamePrefix = "ani";
                    // Starts at frame 2 of the prefix, so the frames are ani2 and ani3.
                    act.iStart = 2;
                    act.Framerate = 10;
                    act.v3EndPos = new Vector3(30, 0, 0);
                    act.Play(true);
                    Until(() => act.transform.localPosition.x > 0);
                    Until(() => act == null && goDestroy == null);
                }
            }
            finally
            {
                // Restores the saved frame rate even if a check above failed.
                Application.targetFrameRate = rate;
            }

            // An effect spawned under its holder runs its life time and is hidden, kept for the next play.
            UIEffectObjSpawn spawn = Open<UIEffectObjSpawn>();
            spawn.sEffectPath = "EfObject";
            spawn.PlayEffect();
            // The effect is created under its holder and named after its path.
            Assert.True(spawn.IsPlaying);
            Assert.NotNull(UnityPlayer.Player.Find("Anchor_Center/UIEffectObjSpawn/EfObject"));
            // Its life time ends within the given wait; it is then hidden but kept, so the next
            // play reuses it.
            Until(() => !spawn.IsPlaying, 3);
            spawn.PlayEffect();
            Assert.True(spawn.IsPlaying);
            spawn.ClearEffect();
            Frames(1);
            // Clearing removes the effect object one frame later.
            Assert.Null(UnityPlayer.Player.Find("Anchor_Center/UIEffectObjSpawn/EfObject"));

            // A tips popup filled from a localized text, one item a line.
            PublicTipsItem tips = Open<PublicTipsItem>();
            // With this text the popup list holds a single empty item.
            Assert.Equal(new List<string> { "" }, tips.poplist.items);

            AutoUpdateRes.AssetInfo asset = new AutoUpdateRes.AssetInfo("http://127.0.0.1/a", "a", 2, "crc", null);
            // The five constructor arguments land in url, assetName, version, crc and www, in that
            // order.
            Assert.Equal(new object[] { "http://127.0.0.1/a", "a", 2, "crc", null }, new object[] { asset.url, asset.assetName, asset.version, asset.crc, asset.www });
            Assert.Equal(string.Empty, new AutoUpdateRes.AssetInfo().url);
        }
    }
}
