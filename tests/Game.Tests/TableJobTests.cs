using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The table jobs T1-T15 as the UnityPlayer runs them: entering by invitation, sitting, buying,
    /// playing hands against the server stand-in's bot or a second device, and the screens around.
    /// Blinds 10/20 (invitation codes ending in 4), a buy-in from 2,000 (100 big blinds).
    /// </summary>
    public class TableJobTests : JobTest
    {
        const int CODE = 123404;
        const string G = "Anchor_Center/UIGame/";
        const string ME = G + "mMainRoleItem/";
        const string V = G + "mPlayeRiseInfoV/";    // the controls upright
        const string H = G + "mPlayeRiseInfo/";     // the controls sideways

        public TableJobTests()
        {
            server.BotDelayMs = 50;
            server.NextHandDelayMs = 60000;
            Debug.Output = console;     // the game's log, where an exception would show
        }

        public override void Dispose()
        {
            base.Dispose();
            Debug.Output = Console.Error;
        }

        static RoomMgr Mgr
        {
            get { return Singleton<RoomMgr>.Instance; }
        }

        UIGame Game
        {
            get { return UIFormManager.GetForm<UIGame>(); }
        }

        // What the server got of that request, in order
        List<T> Got<T>()
        {
            while (true)
            {
                try
                {
                    return server.Received.ToArray().Where(p => p.Name == typeof(T).Name).Select(p => p.GetMessage<T>()).ToList();
                }
                catch (ArgumentException)
                {
                }
            }
        }

        // Logs in with a pending invitation (the link that opens the app) and waits for the table.
        void EnterByInvitation(string phone = "13900000001", int code = CODE)
        {
            LoginMgr.iTempInvitationCode = code;
            UntilLoginScreen();
            Type("Anchor_Center/UILogin/edUserName", phone);
            Type("Anchor_Center/UILogin/edPassword", "secret");
            Tap("Anchor_Center/UILogin/OnClickLogin");
            Until(() => UIFormManager.IsActive<UIGame>() && Mgr.CurrentRoomid != -1);
        }

        // The app quit and opened again by the link of an invitation: the saved login, past the notice
        void ReopenByInvitation(int code)
        {
            Restart();
            LoginMgr.iTempInvitationCode = code;
            Until(() => UIFormManager.IsActive<UIBroadcast>());
            Tap("Anchor_Center_Up/UIBroadCast/btnClose");
        }

        // Taps the empty seat shown in that slot, buys the smallest buy-in on the panel that opens and waits to sit.
        void SitAndBuy(int slot)
        {
            Tap(G + "PlayerItem" + slot + "/goSitDown");
            Tap(G + "goAddBet/btnSureBuy");
            Until(() => Mgr.PlayerMainIsSitDown() != -1);
        }

        // Host alone: sits, starts, and the bot joins; waits for my first turn
        void StartAgainstTheBot()
        {
            EnterByInvitation();
            SitAndBuy(0);
            Tap(G + "btnBegin");
            UntilMyTurn();
        }

        // The next hand's hole cards hold no seven with a two, so no 7-2 bonus moves chips when the bot takes the pot
        void DealNoSevenTwo()
        {
            server.StackedCards.AddRange(new[] { 141, 132, 121, 113 });
        }

        void UntilMyTurn()
        {
            Until(() => Mgr.isMainRoleOper() && (Game.mPlayeRiseInfoV.goFold.activeInHierarchy || Game.mPlayeRiseInfo.goFold.activeInHierarchy));
        }

        // Taps an action and waits for the server's answer (the wait block it put up is gone)
        void MyAction(string path)
        {
            Tap(path);
            Assert.True(UIWaitBlock.IsShowed());
            Until(() => !UIWaitBlock.IsShowed());
        }

        void UntilStatus(GameStatus status)
        {
            Until(() => Mgr.GetCurrentGameStatus() == status);
        }

        string MessageBoxOk
        {
            get { return "Anchor_Center_Up/UIMessageBox/btnOK"; }
        }

        // A second player's device entering the same room; with a seat, it buys 2,000 and sits there.
        Device Join(string uid, int seat = -1, int buy = 2000, int code = CODE)
        {
            Device d = new Device(server.Port, uid);
            d.Send(new EnterRoom_Req { invitation_code = code });
            int room = d.Wait<EnterRoom_Res>().room_id;
            if (seat >= 0)
            {
                d.Send(new BuyJettons_Req { num = buy, position = seat }, room);
                d.Wait<BuyJettons_Res>();
                d.Send(new SitDown_Req { pos = seat }, room);
                Assert.Equal(0, d.Wait<SitDown_Res>().code);
            }
            return d;
        }

        // The device waits until the room says it is its turn, then acts
        static void Act(Device d, int seat, OperType type, int num = 0)
        {
            while (d.Wait<BroadcastRoomInfo>(10f).roominfo.oper_pos != seat)
            {
            }
            d.Send(new OperGame_Req { type = type, num = num });
        }

        [Fact]
        public void T1_AnInvitationOpensItsRoomWithSeatsBlindsAndTableStyle()
        {
            using (Device me = new Device(server.Port, "m8613900000001"))
            {
                me.Send(new CreateClub_Req { club_name = "皇家", club_city = 101 });
                me.Wait<CreateClub_Res>();
            }
            // this device's first login of the account
            EnterByInvitation();

            string screen = Screen();
            Assert.Contains(G + "lbRoomSet \"盲注：10/20\"", screen);
            Assert.Contains(G + "lbRoomName \"player10001的牌局\"", screen);
            Assert.Contains(G + "goLogo sprite=logo_table_1", screen);
            Assert.Contains(G + "spBottomPanV sprite=table_side_v", screen);
            for (int i = 0; i < 6; i++)
            {
                Assert.Contains(G + "PlayerItem" + i + "/goSitDown", screen);
            }
            Assert.Contains(G + "btnBegin", screen);
            Assert.Equal(CODE, Got<EnterRoom_Req>().Single().invitation_code);
            // leaving the table, the lobby lists my club
            Menu("btnLeave");
            string club = "Anchor_Center/UILobby/uiClub_Have/ClubGrid/100001 \"皇家  1/50\"";
            Until(() => Screen().Contains(club));
            Assert.DoesNotContain("Exception", console.ToString());

            // its sound switch saved off, the app opened again by my invitation: leaving reads the switch
            System.IO.File.WriteAllText(AvatarUtility.GetClubRootPath() + "/ClubMsgSwitch.txt", "100001^0\n");
            ReopenByInvitation(CODE);
            Until(() => UIFormManager.IsActive<UIGame>() && Mgr.CurrentRoomid != -1);
            Menu("btnLeave");
            Until(() => Screen().Contains(club));
            Assert.Equal(0, ClubManager.Instance.Club_MsgSwitch[100001]);

            // the app opened again by another host's invitation: its locked room refuses me, I am left in the lobby
            using (Device host = Join("m8613900000002", code: 123414))
            {
                host.Send(new HouseOwnerOper_Req { oper = OperTypeByHouseOwner.LOCK_ROOM });
                host.Wait<HouseOwnerOper_Res>();
                ReopenByInvitation(123414);
                Until(() => UIFormManager.IsActive<UILobby>() && Screen().Contains("该牌局需要房主审核才能加入"));
                Assert.False(UIFormManager.IsActive<UIGame>());
                // the lobby lists my club
                Until(() => Screen().Contains(club));
            }
        }

        static readonly string[] HostsButtons = { "btnKickOut", "btnChangeMaxBuy", "btnLimitSitDown", "btnLimitChat" };

        [Fact]
        public void T2_SittingDownBuysFirstAndABarredPlayerCannotSit()
        {
            using (Device host = Join("m8613900000002", 0))
            {
                EnterByInvitation();
                Assert.DoesNotContain(G + "PlayerItem0/goSitDown", Screen());
                Assert.Contains(G + "PlayerItem0/mPlayerInfo/lbName \"player10001\"", Screen());
                // not the host: the host's card shows none of the host's buttons (T11)
                Tap(G + "PlayerItem0/mPlayerInfo/spPlayerHead");
                Until(() => Screen().Contains(G + "mOtherRoleInfo/lbPlayerName1 \"player10001\""));
                Assert.DoesNotContain(HostsButtons, Screen().Contains);

                // no chips yet: the buy-in panel opens, and buying seats me where I tapped
                Tap(G + "PlayerItem2/goSitDown");
                Assert.Contains(G + "goAddBet/lbCurrOrMax \"当前/总带入：0/无上限\"", Screen());
                Tap(G + "goAddBet/btnSureBuy");
                Until(() => Mgr.PlayerMainIsSitDown() == 2);
                Assert.Equal(2, Got<SitDown_Req>().Last().pos);
                Assert.Contains(ME + "mPlayerInfo/lbJetton \"2,000\"", Screen());
                // not the host: my menu has none of the host's buttons (T10)
                Tap(G + "spMeua");
                Assert.Contains(G + "mMeuaItem/btnStandUp", Screen());
                Assert.Empty(new[] { "goCreater", "btnPause", "btnLock", "btnBanChat", "btnDismiss" }.Where(Screen().Contains));
                Tap(G + "spMeua");

                // the host bars me from the seats: I am stood up, and a seat no longer takes me
                host.Send(new InsertBlackList_Req { roleid = AvatarUtility.GetPlayerID(), ban = 2 });
                Until(() => Mgr.PlayerMainIsSitDown() == -1);
                Assert.Contains("您已经被房主禁止入座", Screen());
                int asked = Got<SitDown_Req>().Count;
                Tap(G + "PlayerItem0/goSitDown");
                Frames(5);
                Assert.Equal(asked, Got<SitDown_Req>().Count);
            }
        }

        [Fact]
        public void T3_BuyingChecksGoldAndAsksTheHostAboveThePersonalLimit()
        {
            using (Device host = Join("m8613900000002", 0))
            {
                EnterByInvitation();
                int me = AvatarUtility.GetPlayerID();
                host.Send(new HOSetRoleMaxBuy_Req { role_id = me, new_maxbuy = 2000 });
                Until(() => Screen().Contains("当前/总带入：0/2,000"));

                Tap(G + "PlayerItem2/goSitDown");
                // the most the slider offers costs more than my 10,000 gold
                Type(G + "goAddBet/sdBuyBlind", "1");
                Assert.Contains(G + "goAddBet/lbBuyBlindNum \"10,000\"", Screen());
                Assert.Contains(G + "goAddBet/lbNoteCreaterTips \"个人财富不足，不能购买\"", Screen());
                Assert.Contains(G + "goAddBet/lbBtnSureText \"购买金币\"", Screen());

                // 3,000 is above my limit of 2,000: the button asks the host, and waits 10 s before asking again
                Type(G + "goAddBet/sdBuyBlind", "0.125");
                Assert.Contains(G + "goAddBet/lbBuyBlindNum \"3,000\"", Screen());
                Assert.Contains("超过最大买入筹码，将通知房主确认", Screen());
                Assert.Contains(G + "goAddBet/lbBtnSureText \"申请\"", Screen());
                Tap(G + "goAddBet/btnSureBuy");
                Assert.Contains(G + "goAddBet/lbBtnSureText \"倒计时：10s\"", Screen());
                Assert.Contains(G + "goAddBet/btnSureBuy (disabled)", Screen());
                ApplyMaxBuyToHouseOwner_Req ask = host.Wait<ApplyMaxBuyToHouseOwner_Req>();
                Assert.Equal(new[] { me, 3000, 2000, 0 }, new[] { ask.applyerid, ask.newMax, ask.curMax, ask.curBuy });

                // the host refuses: I am told, and may ask again
                host.Send(new ApplyMaxBuyToHouseOwner_Res { applyerid = me, code = 1 });
                Until(() => Screen().Contains("房主未同意提升总带入"));
                Assert.Contains(G + "goAddBet/lbBtnSureText \"申请\"", Screen());
                Tap(G + "goAddBet/btnSureBuy");
                host.Wait<ApplyMaxBuyToHouseOwner_Req>();

                // the host agrees: the limit is 3,000 and the 3,000 are bought; I sit where I tapped
                host.Send(new ApplyMaxBuyToHouseOwner_Res { applyerid = me, code = 0, newMax = 3000 });
                Until(() => Mgr.PlayerMainIsSitDown() == 2);
                Assert.Contains("当前/总带入：0/3,000", Screen());
                Assert.Contains(ME + "mPlayerInfo/lbJetton \"3,000\"", Screen());
                Assert.Equal(10000 - 3000 - 40, AvatarUtility.GetPlayerGold());
                Assert.Equal(2, Got<ApplyMaxBuy_Req>().Count);
                Assert.Empty(Got<BuyJettons_Req>().Where(r => r.num == 3000));
            }
        }

        [Fact]
        public void T4_FoldCheckCallRaiseAndAllInUprightAndSideways()
        {
            server.NextHandDelayMs = 200;
            DealNoSevenTwo();
            StartAgainstTheBot();
            Assert.DoesNotMatch("PlayerItem3/mPlayerInfo/(goTimer/)?lbTimer", Screen());   // the bot, not acting, shows no countdown
            // upright, small blind: the quick button raises to two big blinds
            Assert.Contains(V + "lbBtnAdd1 \"2倍\n大盲\"", Screen());
            Tap(V + "btn1");
            UntilStatus(GameStatus.GST_Flop);

            // sideways: the raise panel's slider, then the raise
            Until(() => !Mgr.isUIGameMovePos);    // not while the seats still slide
            Program("rotate");
            Assert.DoesNotContain("rotation locked", console.ToString());
            Assert.Equal(ScreenOrientation.LandscapeLeft, UnityEngine.Screen.orientation);
            Until(() => UIForm.s_bScreenH);
            UntilMyTurn();
            Assert.True(Game.mPlayeRiseInfo.gameObject.activeSelf && !Game.mPlayeRiseInfoV.gameObject.activeSelf);
            Tap(H + "goRaise");
            Type(H + "sdSelectRaiseNum", "0.1");
            string raiseTo = Game.mPlayeRiseInfo.lbAddRaiseNum.text;
            Tap(H + "spAddTo");
            UntilStatus(GameStatus.GST_Turn);
            UntilMyTurn();
            Tap(H + "goCheckOrCall");
            UntilStatus(GameStatus.GST_River);
            UntilMyTurn();
            // folding when checking is free asks first
            Tap(H + "goFold");
            Assert.Contains("当前可以看牌，您确定要弃牌？", Screen());
            Tap(MessageBoxOk);
            Until(() => Mgr.GetReviewCount() == 1);

            // the next hand: the bot calls from the small blind, I go all in from the big blind
            UntilStatus(GameStatus.GST_Shuffle);
            UntilMyTurn();
            Assert.Contains(H + "lbCheckOrCall \"看牌\"", Screen());
            server.NextHandDelayMs = 60000;
            Tap(H + "goRaise");
            Type(H + "sdSelectRaiseNum", "1");
            Assert.Contains(H + "lbAddTo \"All-in\"", Screen());
            Tap(H + "spAddTo");
            UntilStatus(GameStatus.SETTLEMENT);

            List<OperGame_Req> sent = Got<OperGame_Req>();
            Assert.Equal(new[] { OperType.Oper_RAISE, OperType.Oper_RAISE, OperType.Oper_CHECK, OperType.Oper_FOLD, OperType.Oper_ALLIN }, sent.Select(o => o.type));
            Assert.Equal(30, sent[0].num);
            Assert.Equal(int.Parse(raiseTo.Replace(",", "")), sent[1].num);
            Assert.Equal(2000 - 40 - sent[1].num - 20, sent[4].num);
            Assert.Equal(5, Mgr.GetCurrentPotInfo().card.Count);
        }

        [Fact]
        public void T5_APreSelectedCheckIsSentWhenTheTurnComes()
        {
            server.BotDelayMs = 1500;
            StartAgainstTheBot();
            Tap(V + "goCheckOrCall");
            UntilStatus(GameStatus.GST_Flop);

            // the bot (big blind) acts first after the flop; meanwhile I choose to check
            Until(() => Game.mPlayeRiseInfoV.tgAduoCheckSome.gameObject.activeInHierarchy);
            Assert.Contains(V + "lbAduoLookOrFold \"看或弃\"", Screen());
            Assert.Contains(V + "lbAduoCheckSome \"看牌\"", Screen());
            Tap(V + "tgAduoCheckSome");
            Assert.Contains(V + "tgAduoCheckSome toggle=on", Screen());
            Until(() => Got<OperGame_Req>().Count == 2, 5f);

            Assert.Equal(new[] { OperType.Oper_CALL, OperType.Oper_CHECK }, Got<OperGame_Req>().Select(o => o.type));
            Until(() => Mgr.GetPosInfoByPosID(Mgr.PlayerMainIsSitDown()).roleStatus == RoleStatus.RS_GAME_PLAY && !Mgr.isMainRoleOper());
            Assert.Contains(ME + "mPlayerInfo/spStatue sprite=oper_oper_check", Screen());
        }

        [Fact]
        public void T6_AHandWithASidePotFromHoleCardsToTheSettlement()
        {
            EnterByInvitation();
            // A holds aces and 2,000, B kings and 3,600, I queens and 4,000; the board gives no more
            server.StackedCards.AddRange(new[] { 141, 142, 131, 132, 121, 122, 23, 54, 74, 93, 104 });
            using (Device a = Join("m8613900000002", 1))
            using (Device b = Join("m8613900000003", 2, 3600))
            {
                Tap(G + "PlayerItem0/goSitDown");
                Type(G + "goAddBet/sdBuyBlind", "0.25");
                Tap(G + "goAddBet/btnSureBuy");
                Until(() => Mgr.PlayerMainIsSitDown() == 0);
                Tap(G + "btnBegin");

                // I am on the button: call; A (small blind) goes all in, B calls, I call
                UntilMyTurn();
                Assert.Contains(ME + "mPlayerPocker/spPoker1 sprite=poker_121", Screen());
                Assert.Contains(ME + "mPlayerPocker/spPoker2 sprite=poker_122", Screen());
                Assert.Contains(G + "PlayerItem1/mPlayerPocker/spPoker1 sprite=poker_back", Screen());
                MyAction(V + "goCheckOrCall");
                Act(a, 1, OperType.Oper_ALLIN);
                Act(b, 2, OperType.Oper_CALL, 1980);
                UntilMyTurn();
                Assert.Contains(V + "lbCheckOrCall \"跟注\n1,980\"", Screen());
                MyAction(V + "goCheckOrCall");

                // the flop; B bets 500 and I call: the 1,000 goes to a side pot A cannot win
                UntilStatus(GameStatus.GST_Flop);
                Assert.Contains(G + "mCommunityPockers/spPoker3 sprite=poker_74", Screen());
                Assert.Contains(G + "lbBasePot \"底池:6,000\"", Screen());
                Act(b, 2, OperType.Oper_RAISE, 500);
                UntilMyTurn();
                MyAction(V + "goCheckOrCall");
                UntilStatus(GameStatus.GST_Turn);
                Assert.Contains(G + "mCommunityPockers/spPoker4 sprite=poker_93", Screen());
                Assert.Contains(G + "mPotItem/pot1/lbPlayerBetInDeakNum \"6,000\"", Screen());
                Assert.Contains(G + "mPotItem/pot2/lbPlayerBetInDeakNum \"1,000\"", Screen());
                // I go all in with 1,500, B calls all in with 1,100: the 400 nobody matched is no pot
                Act(b, 2, OperType.Oper_CHECK);
                UntilMyTurn();
                Tap(V + "goRaise");
                Type(V + "sdSelectRaiseNum", "1");
                Tap(V + "spAddTo");
                Act(b, 2, OperType.Oper_ALLIN);

                // aces take the main pot, kings the side pot, my 400 comes back; their cards are opened
                UntilStatus(GameStatus.SETTLEMENT);
                Until(() => Screen().Contains(G + "PlayerItem1/mPlayerInfo/lbWin \"+6,000\""));
                string screen = Screen();
                Assert.Contains(G + "mCommunityPockers/spPoker5 sprite=poker_104", screen);
                Assert.Contains(G + "PlayerItem2/mPlayerInfo/lbWin \"+3,200\"", screen);
                Assert.Contains(ME + "mPlayerInfo/lbWin \"+400\"", screen);
                Assert.Contains(G + "PlayerItem1/mPlayerInfo/spHand1 sprite=poker_141", screen);
                Assert.Contains(G + "PlayerItem2/mPlayerInfo/spHand2 sprite=poker_132", screen);
                Until(() => Screen().Contains(G + "PlayerItem1/mPlayerInfo/lbJetton \"6,000\""));
                Assert.Contains(ME + "mPlayerInfo/lbJetton \"400\"", Screen());
                Tap(G + "spReview");
                Frames(2);
                Assert.Contains(G + "mReview/lbTotalBet \"[53bfe2]底池:9,200[-]\"", Screen());

                // dismissed: the game's largest pot is the hand's pots, without my 400
                Menu("btnDismiss");
                Tap(MessageBoxOk);
                Until(() => UIFormManager.IsActive<UILobby>() && Screen().Contains("时间到，牌局结束."));
                Tap(MessageBoxOk);
                Until(() => Screen().Contains("Anchor_Center/UIStatistics/lbMaxPOT \"9,200\""));
            }
        }

        [Fact]
        public void T7_ExtraTimeCostsMoreEachTimeUntilItIsNotAffordable()
        {
            StartAgainstTheBot();
            Until(() => !Mgr.isUIGameMovePos);
            Assert.Contains(G + "goAddTime/lbAddTimeCost \"免费\"", Screen());
            // the first is free, then 2, 4, 8 and 16 diamonds of my 100
            for (int n = 1; n <= 9; n++)
            {
                Tap(G + "goAddTime/btnAddTime");
                Until(() => Mgr.AddTimes == n);
                if (n == 1)
                {
                    Assert.Contains(G + "goAddTime/lbAddTimeCost \"-2\"", Screen());
                    Assert.Contains(G + "goAddTime/spGodOrDia sprite=diamond", Screen());
                }
            }
            Assert.Equal(9, Got<ApplyDelay_Req>().Count);
            Assert.Equal(100 - 2 - 4 - 8 - 16 * 5, AvatarUtility.GetPlayerJewel());
            Assert.Contains(G + "goAddTime/lbAddTimeCost \"-16\"", Screen());
            Assert.Contains(G + "goAddTime/btnAddTime (disabled)", Screen());
            // a tap on the disabled button asks nothing
            Tap(G + "goAddTime/btnAddTime");
            Frames(5);
            Assert.Equal(9, Got<ApplyDelay_Req>().Count);
            int left;
            Until(() => int.TryParse(Game.mMainRoleItem.mPlayerInfo.lbTimer.text, out left) && left > 180);
        }

        [Fact]
        public void T8_ShownCardsReachTheOthersAfterTheHand()
        {
            EnterByInvitation();
            // heads-up: the other player's A A, my 7 8
            server.StackedCards.AddRange(new[] { 141, 142, 72, 83 });
            using (Device other = Join("m8613900000002", 1))
            {
                SitAndBuy(0);
                Tap(G + "btnBegin");
                UntilMyTurn();
                Assert.DoesNotContain(ME + "mPlayerPocker/spEye1", Screen());
                Tap(ME + "mPlayerPocker/spPoker1");
                Until(() => Game.mMainRoleItem.isShowPoker1);
                Assert.Contains(ME + "mPlayerPocker/spEye1", Screen());
                Assert.DoesNotContain(ME + "mPlayerPocker/spEye2", Screen());
                Assert.Equal(new[] { 1 }, Got<ShowPoker_Req>().Select(r => r.which));
                server.NextHandDelayMs = 2000;
                other.Send(new ShowPoker_Req { which = 2, isshow = true });
                other.Wait<ShowPoker_Res>();
                MyAction(V + "goFold");
                UntilStatus(GameStatus.SETTLEMENT);

                // my 7 is shown to the other player once the hand is over; its second ace alone to me, then both
                ShowPoker mine = other.Wait<ShowPoker>();
                Assert.Equal(new[] { 0, 72, 0 }, new[] { mine.pos, mine.value1, mine.value2 });
                Until(() => Screen().Contains(G + "PlayerItem1/mPlayerInfo/spHand2 sprite=poker_142"));
                Assert.DoesNotContain(G + "PlayerItem1/mPlayerInfo/spHand1", Screen());
                other.Send(new ShowPoker_Req { which = 1, isshow = true });
                Until(() => Screen().Contains(G + "PlayerItem1/mPlayerInfo/spHand1 sprite=poker_141"));
                Assert.Contains(G + "PlayerItem1/mPlayerInfo/spHand2 sprite=poker_142", Screen());

                // the next hand my card is hidden again; shown again, it reaches the other player
                UntilStatus(GameStatus.GST_Shuffle);
                Until(() => Mgr.GetPosInfoByPosID(0).hand1 > 0 && !Screen().Contains(ME + "mPlayerPocker/spEye1"));
                Tap(ME + "mPlayerPocker/spPoker1");
                Until(() => Game.mMainRoleItem.isShowPoker1);
                Assert.True(Got<ShowPoker_Req>().Last().isshow);
                Act(other, 1, OperType.Oper_FOLD);
                Assert.Equal(Mgr.GetPosInfoByPosID(0).hand1, other.Wait<ShowPoker>().value1);
            }
        }

        [Fact]
        public void T9_KeepSeatStandUpAndLeaveFromTheMenu()
        {
            EnterByInvitation();
            SitAndBuy(0);
            Tap(G + "spMeua");
            Assert.Contains(G + "mMeuaItem/btnStandUp", Screen());
            Tap(G + "mMeuaItem/btnKeepSeat");
            Until(() => Game.mMainRoleItem.goKeepPos.activeSelf);
            Tap(G + "spMeua");
            Tap(G + "mMeuaItem/btnKeepSeat");
            Until(() => !Game.mMainRoleItem.goKeepPos.activeSelf);

            Tap(G + "spMeua");
            Tap(G + "mMeuaItem/btnStandUp");
            Until(() => Mgr.PlayerMainIsSitDown() == -1);
            Assert.DoesNotContain(ME, Screen());
            // every free seat offers itself again
            Until(() => Enumerable.Range(0, 6).All(i => Screen().Contains(G + "PlayerItem" + i + "/goSitDown")));
            // standing, the menu offers no chips or seat buttons
            Tap(G + "spMeua");
            Assert.DoesNotContain(G + "mMeuaItem/btnStandUp", Screen());

            Tap(G + "mMeuaItem/btnLeave");
            Until(() => !UIFormManager.IsActive<UIGame>());
            Assert.True(UIFormManager.IsActive<UILobby>());
            Assert.Equal(new[] { OptionType.KEEP_SEAT, OptionType.CANCEL_KEEP_SEAT, OptionType.STAND_UP, OptionType.LEAVE_ROOM }, Got<OperOption_Req>().Select(r => r.type));
        }

        void Menu(string button)
        {
            Tap(G + "spMeua");
            Tap(G + "mMeuaItem/" + button);
        }

        [Fact]
        public void T10_TheHostStartsPausesLocksAndLetsAPlayerIn()
        {
            EnterByInvitation();
            using (Device a = Join("m8613900000002", 1))
            {
                SitAndBuy(0);
                Tap(G + "btnBegin");
                Until(() => Screen().Contains("游戏开始，祝你好运。"));
                Assert.Equal(OperTypeByHouseOwner.START, a.Wait<HouseOwnerOper>().oper);
                UntilStatus(GameStatus.GST_Shuffle);

                Menu("btnPause");
                Until(() => Screen().Contains(G + "spBtnBegin/lbBtnBegin \"房主已暂停发牌\""));
                Assert.Equal(OperTypeByHouseOwner.PAUSE, a.Wait<HouseOwnerOper>().oper);
                Menu("btnPause");
                Until(() => Mgr.GetCurrentRoomStatus() == RoomStatus.RST_Playing);
                Assert.DoesNotContain(G + "spBtnBegin", Screen());
                Assert.Equal(OperTypeByHouseOwner.RESUME, a.Wait<HouseOwnerOper>().oper);

                Menu("btnBanChat");
                Until(() => !Mgr.GetCurrentRoomOptions().voice);
                Assert.Equal(OperTypeByHouseOwner.BAN_CHAT, a.Wait<HouseOwnerOper>().oper);

                // locked: a newcomer has to ask, and the host lets it in from the pending requests
                Menu("btnLock");
                Until(() => Screen().Contains(G + "goRoomLock"));
                using (Device b = new Device(server.Port, "m8613900000003"))
                {
                    b.Send(new EnterRoom_Req { invitation_code = CODE });
                    Assert.Equal(202030, b.Wait<EnterRoom_Res>().code);
                    Until(() => Screen().Contains(G + "lbTask \"1\""));
                    Tap(G + "goTaskBtn");
                    Until(() => Screen().Contains("请求进入房间"));
                    Tap(Screen().Split('\n').First(l => l.EndsWith("/btnAgree")));
                    Assert.Equal(0, b.Wait<ApplyEnterRoom>().code);
                    b.Send(new EnterRoom_Req { invitation_code = CODE });
                    Assert.Equal(0, b.Wait<EnterRoom_Res>().code);
                }
                Assert.Equal(new[] { OperTypeByHouseOwner.START, OperTypeByHouseOwner.PAUSE, OperTypeByHouseOwner.RESUME, OperTypeByHouseOwner.BAN_CHAT, OperTypeByHouseOwner.LOCK_ROOM },
                    Got<HouseOwnerOper_Req>().Select(r => r.oper));
            }
        }

        [Fact]
        public void T10_TheHostMutesLimitsBarsAndKicksAPlayerFromItsProfile()
        {
            EnterByInvitation();
            using (Device a = Join("m8613900000002", 1))
            {
                int id = a.RoleId;
                Until(() => Screen().Contains(G + "PlayerItem1/mPlayerInfo/spPlayerHead"));
                Tap(G + "PlayerItem1/mPlayerInfo/spPlayerHead");
                Until(() => Screen().Contains(G + "mOtherRoleInfo/goBtns"));
                Assert.Contains(G + "mOtherRoleInfo/lbPlayerID \"ID:" + id + "\"", Screen());

                Tap(G + "mOtherRoleInfo/goBtns/btnLimitChat");
                Assert.Equal(4, a.Wait<InsertBlackList>().ban);
                Until(() => Mgr.GetRoleInfoByRoleID(id).ban == 4);

                // a new buy-in limit for the player on the slider that opens
                Tap(G + "mOtherRoleInfo/goBtns/btnChangeMaxBuy");
                Type("Anchor_Center_Up/UIMessageSlider/sdValue", "0.2");
                Assert.Contains("Anchor_Center_Up/UIMessageSlider/lbValue \"总带入上限：4,000\"", Screen());
                Tap("Anchor_Center_Up/UIMessageSlider/btnOK");
                Assert.Equal(4000, a.Wait<HOSetRoleMaxBuy>().new_maxbuy);
                Until(() => Mgr.GetRoleInfoByRoleID(id).maxbuy == 4000);

                // barred from seats, the player stands up; kicked, it leaves the room
                Tap(G + "mOtherRoleInfo/goBtns/btnLimitSitDown");
                OperOption stood = a.Wait<OperOption>();
                Assert.Equal(new[] { id, (int)OptionType.STAND_UP }, new[] { stood.roleid, (int)stood.type });
                Until(() => Screen().Contains(G + "PlayerItem1/goSitDown"));
                // standing, it is found on the scoreboard
                Tap(G + "btnRecord");
                Tap(G + "mRecordView/grItems/Record01");
                Until(() => Screen().Contains(G + "mOtherRoleInfo/goBtns/btnKickOut"));
                Tap(G + "mOtherRoleInfo/goBtns/btnKickOut");
                Assert.Equal(OptionType.LEAVE_ROOM, a.Wait<OperOption>().type);
                Until(() => Mgr.GetRoleInfoByRoleID(id) == null);
                Assert.Equal(new[] { 4, 6, 7 }, Got<InsertBlackList_Req>().Select(r => r.ban));
            }
        }

        [Fact]
        public void T11_APlayersProfileWithStatsRemarkMuteAndAnEmote()
        {
            StartAgainstTheBot();
            int bot = Mgr.GetPosInfoByPosID(3).roleid_cur;
            Tap(G + "PlayerItem3/mPlayerInfo/spPlayerHead");
            Until(() => Screen().Contains(G + "mOtherRoleInfo/lbPlayerName1 \"机器人\""));
            string screen = Screen();
            Assert.Contains(G + "mOtherRoleInfo/lbPlayerID \"ID:" + bot + "\"", screen);
            Assert.Contains(G + "mOtherRoleInfo/lbPlayerName2 \"备注：无\"", screen);
            Assert.Contains(G + "mOtherRoleInfo/lbTG \"0\"", screen);
            Assert.Contains(G + "mOtherRoleInfo/lbVPIP \"-\"", screen);
            Assert.True(HostsButtons.All(b => screen.Contains(G + "mOtherRoleInfo/goBtns/" + b)));

            Tap(G + "mOtherRoleInfo/spBListen");
            Assert.Contains(G + "mOtherRoleInfo/spBListen sprite=dotlisten", Screen());
            Assert.True(Singleton<FriendMgr>.Instance.GetCanListenPlayerSound(Mgr.CurrentRoomid, bot));

            // a remark: the profile and the seat show it
            Tap(G + "mOtherRoleInfo/lbPlayerName2");
            Type("Anchor_Center_Up/UIMessageInput/inRemark", "紧手");
            Tap("Anchor_Center_Up/UIMessageInput/btnOK");
            Until(() => Screen().Contains(G + "mOtherRoleInfo/lbPlayerName2 \"备注：紧手\""));
            Assert.Equal("紧手", Got<SetRemarks_Req>().Single().remarks);
            Assert.Contains(G + "PlayerItem3/mPlayerInfo/lbName \"紧手\"", Screen());

            // an egg (20 gold) thrown at the bot: with less gold, it's refused as too little gold
            Assert.Contains(G + "mOtherRoleInfo/Action_1/lbCost \"20\"", Screen());
            int gold = AvatarUtility.GetPlayerGold();
            Singleton<PlayerMain>.Instance.MainRole.roletreasure.gold = 10;
            Tap(G + "mOtherRoleInfo/Action_1");
            Until(() => Screen().Contains("金币不足"));
            Assert.Empty(Got<ChatInRoom_Req>());
            // with enough, it flies from my seat, the others are told
            Singleton<PlayerMain>.Instance.MainRole.roletreasure.gold = gold;
            Tap(G + "mOtherRoleInfo/Action_1");
            Assert.False(Game.mOtherRoleInfo.gameObject.activeSelf);
            Until(() => Got<ChatInRoom_Req>().Count > 0);
            ChatInRoom_Req emote = Got<ChatInRoom_Req>().Single();
            Assert.Equal(new[] { 1, 3 }, new[] { emote.id, emote.topos });
            Until(() => AvatarUtility.GetPlayerGold() == gold - 20);
            // it plays, then leaves the table
            Until(() => Screen().Contains(G + "Action_Egg"));
            Until(() => !Screen().Contains("Action_Egg"));
            Assert.DoesNotContain("Exception", console.ToString());
            // my own card: none of the host's buttons
            Tap(ME + "mPlayerInfo/spPlayerHead");
            Until(() => Screen().Contains(G + "mOtherRoleInfo/lbPlayerID \"ID:" + AvatarUtility.GetPlayerID() + "\""));
            Assert.DoesNotContain(HostsButtons, Screen().Contains);
        }

        [Fact]
        public void T12_TableSettingsSoundRotationQuickButtonsAndStyles()
        {
            const string S = G + "UIGameSet/";
            EnterByInvitation();
            SitAndBuy(0);
            Menu("btnSet");
            Until(() => UIFormManager.IsActive<UIGameSet>());
            Frames(2);
            Assert.Contains(S + "tgScreenRotate toggle=on", Screen());

            // sound off; rotation locked: the device no longer turns the table
            Tap(S + "tgOpenVoice");
            Assert.False(GameAudio.Instance.bSoundEffOn);
            Tap(S + "tgScreenRotate");
            Assert.Equal(1, PlayerPrefs.GetInt("SYScreenLocked"));
            Program("rotate");
            Assert.Contains("rotation locked", console.ToString());
            Tap(S + "tgScreenRotate");

            // quick button 4 becomes 2/3 of the pot, button 1 a custom 80% of the pot
            Tap(S + "OnClickFastBtn4");
            Assert.Contains(S + "goQuickSet/lbQuickSet5 \"2/3\"", Screen());
            Tap(S + "OnClickQucikSetBtn5");
            Assert.Contains(S + "lbFastBtn4 \"2/3\n底池\"", Screen());
            Tap(S + "OnClickFastBtn1");
            Tap(S + "OnClickQucikSetBtn9");
            Type(S + "ipSetPots", "80");
            Tap(S + "OnClickSureCustomSet");
            Assert.Contains(S + "lbFastBtn1 \"80%\n底池\"", Screen());
            // button 5's editor opens again at its saved percentage
            Tap(S + "OnClickFastBtn5");
            Tap(S + "OnClickQucikSetBtn9");
            Type(S + "ipSetPots", "150");
            Tap(S + "OnClickSureCustomSet");
            Tap(S + "OnClickQucikSetBtn9");
            Assert.Contains(S + "ipSetPots input=\"150\"", Screen());
            Tap(S + "OnClickCancelCustomSet");

            // the green table
            Tap(S + "OnClickTableSet");
            Frames(2);
            Tap(S + "tbSet/tgTable2");
            Assert.Contains(S + "tbSet/spVLogo sprite=logo_table_green", Screen());
            Tap(S + "tbSet/OnClickSureAndSave");
            Until(() => !UIFormManager.IsActive<UIGameSet>());
            Assert.Contains(G + "goLogo sprite=logo_table_green", Screen());
            Assert.Contains(G + "spBottomPanV sprite=table_side_v_green", Screen());

            // at the table, after the flop the quick buttons are the chosen ones
            Tap(G + "btnBegin");
            UntilMyTurn();
            MyAction(V + "goCheckOrCall");
            UntilStatus(GameStatus.GST_Flop);
            UntilMyTurn();
            Assert.Contains(V + "lbBtnAdd1 \"80%\n底池\"", Screen());
            Assert.Contains(V + "lbBtnAdd4 \"2/3\n底池\"", Screen());
        }

        [Fact]
        public void T13_TheReviewStepsThroughPastHandsBookmarksAndKeepsTheFile()
        {
            server.NextHandDelayMs = 100;
            DealNoSevenTwo();
            StartAgainstTheBot();
            DealNoSevenTwo();
            MyAction(V + "goFold");
            Until(() => Mgr.GetReviewCount() == 1);
            UntilStatus(GameStatus.GST_Shuffle);
            UntilMyTurn();
            Assert.Contains(V + "lbCheckOrCall \"看牌\n\"", Screen());
            MyAction(V + "goCheckOrCall");
            UntilStatus(GameStatus.GST_Flop);
            UntilMyTurn();
            Tap(V + "goFold");
            Tap(MessageBoxOk);
            Until(() => Mgr.GetReviewCount() == 2);

            // the latest hand: I folded the flop, the bot took the 40
            Tap(G + "spReview");
            Frames(2);
            const string R = G + "mReview/";
            string screen = Screen();
            Assert.Contains(R + "lbCurrOrTotal \"2/2\"", screen);
            Assert.Contains(R + "lbTotalBet \"[53bfe2]底池:40[-]\"", screen);
            Assert.Contains(R + "grItems/ReItem00/lbWinNum \"[58d68d]-20[-]\"", screen);
            Assert.Contains(R + "grItems/ReItem01/lbName \"机器人\"", screen);
            Assert.Contains(R + "grItems/ReItem01/lbWinNum \"[ff5f5f]+20[-]\"", screen);
            Assert.Contains(R + "mComPokerItem/spPoker3", screen);

            // one back: the first hand, folded before the flop
            Tap(R + "btnLeft");
            Assert.Contains(R + "lbCurrOrTotal \"1/2\"", Screen());
            Assert.Contains(R + "grItems/ReItem00/lbWinNum \"[58d68d]-10[-]\"", Screen());
            Assert.Contains(R + "btnRight", Screen());
            Assert.DoesNotContain(R + "btnRight (disabled)", Screen());

            // bookmarked with the web tool
            Tap(R + "tgCollect");
            Until(() => Screen().Contains("收藏成功"));
            Assert.Equal(1, PlayerPrefs.GetInt(Mgr.CurrentRoomid + "_1"));

            // the replay file holds both hands
            string file = System.IO.File.ReadAllText(Mgr.GetLocalFileName());
            Assert.Equal(2, file.Split('\n').Count(l => l == "///start"));
            Assert.Contains("机器人", file);
        }

        [Fact]
        public void T14_DismissingShowsTheStatisticsWithTheHandReplayAndShare()
        {
            server.NextHandDelayMs = 100;
            DealNoSevenTwo();
            StartAgainstTheBot();
            DealNoSevenTwo();
            MyAction(V + "goFold");
            // the next hand I fold from the big blind too
            Until(() => Mgr.GetReviewCount() == 1);
            UntilStatus(GameStatus.GST_Shuffle);
            UntilMyTurn();
            server.NextHandDelayMs = 60000;
            Tap(V + "goFold");
            Tap(MessageBoxOk);
            Until(() => Mgr.GetReviewCount() == 2);
            UntilStatus(GameStatus.SETTLEMENT);

            Menu("btnDismiss");
            Assert.Contains("确定解散牌局？", Screen());
            Tap(MessageBoxOk);
            Until(() => UIFormManager.IsActive<UILobby>() && Screen().Contains("时间到，牌局结束."));
            Tap(MessageBoxOk);
            Until(() => UIFormManager.IsActive<UIStatistics>());
            Frames(2);
            const string ST = "Anchor_Center/UIStatistics/";
            string screen = Screen();
            Assert.Contains(ST + "lbRoomName \"房间：player10001的牌局\"", screen);
            Assert.Contains(ST + "lbSBBlind \"10/20\"", screen);
            Assert.Contains(ST + "lbTotalTimes \"2\"", screen);
            Assert.Contains(ST + "grPreab/4RoleItem00/lbName \"机器人\"", screen);
            Assert.Contains(ST + "grPreab/4RoleItem00/lbResult \"+30\"", screen);
            Assert.Contains(ST + "grPreab/4RoleItem01/lbResult \"-30\"", screen);
            Assert.Contains(ST + "lbShark \"机器人\"", screen);
            Assert.Contains(ST + "lbBigFish \"player10001\"", screen);
            Assert.DoesNotContain(ST + "BtnDetail (disabled)", screen);
            // the chips went back into gold: 10,000 less the buy-in fee and the 30 lost
            Until(() => AvatarUtility.GetPlayerGold() == 10000 - 40 - 30);

            // the hands of the game from the replay file
            Tap(ST + "OnClickHandDetail");
            Until(() => UIFormManager.IsActive<UIReviewDetail>());
            Frames(2);
            Assert.Contains("Anchor_Center/UIReviewDetail/lbCurrOrTotal \"2/2\"", Screen());
            Assert.Contains("Anchor_Center/UIReviewDetail/grItems/ReItem01/lbWinNum \"[ff5f5f]+20[-]\"", Screen());
            // a step back: hand 1, bookmarked at the web tool
            Tap("Anchor_Center/UIReviewDetail/OnClickBtnLeft");
            Assert.Contains("Anchor_Center/UIReviewDetail/lbCurrOrTotal \"1/2\"", Screen());
            Assert.Contains("Anchor_Center/UIReviewDetail/grItems/ReItem01/lbWinNum \"[ff5f5f]+10[-]\"", Screen());
            Tap("Anchor_Center/UIReviewDetail/tgCollect");
            Until(() => Screen().Contains("收藏成功"));
            Until(() => new System.Net.Http.HttpClient().GetStringAsync(TagDef.GetPokerRecordCollectUrl() + "/list/" + AvatarUtility.GetPlayerID()).Result.Contains("第 1 手"));
            Tap("Anchor_Center/UIReviewDetail/OnClose");
            Until(() => !UIFormManager.IsActive<UIReviewDetail>());

            // shared as a picture to WeChat
            Tap(ST + "OnClickShare");
            Until(() => Screen().Contains(ST + "UIShare"));
            Tap(ST + "UIShare/OnClickWeixin");
            Until(() => console.ToString().Contains("sdk: sendWXImage accepted"));
        }

        [Fact]
        public void T15_TheScoreboardAndTheSevenTwoBonus()
        {
            // the bot gets 3 4, I get 7 2; the board 7 2 K 9 5 gives me two pair
            server.StackedCards.AddRange(new[] { 33, 44, 72, 23, 71, 24, 133, 94, 54 });
            StartAgainstTheBot();
            MyAction(V + "goCheckOrCall");
            for (GameStatus street = GameStatus.GST_Flop; street <= GameStatus.GST_River; street++)
            {
                UntilStatus(street);
                UntilMyTurn();
                MyAction(V + "goCheckOrCall");
            }

            // winning with 7-2, the bot pays me a big blind on top of the pot
            Until(() => Mgr.GetCurDeuceSevenInfo() != null);
            Assert.Equal(20, Mgr.GetCurDeuceSevenInfo().player_pay);
            Until(() => Screen().Contains(G + "PlayerItem3/mPlayerInfo/lbWin \"-20\""));
            Until(() => Screen().Contains(ME + "mPlayerInfo/lbJetton \"2,040\""));
            Assert.Contains(G + "PlayerItem3/mPlayerInfo/lbJetton \"9,960\"", Screen());
            // the review keeps that both showed their cards (the replay file's seventh column)
            Until(() => Mgr.GetReviewCount() == 1);
            Assert.Equal(new[] { 1, 1 }, Mgr.GetRevireInfo(0).m_lstAllRoleInfo.Select(r => r.m_isShowPoker));
            // and the bonus: mine, and the bot's loss on top of the pot
            Assert.Equal(new[] { 20, 0 }, Mgr.GetRevireInfo(0).m_lstAllRoleInfo.Select(r => r.m_iDeuceSevenNum));
            Assert.Equal(new[] { 40, -40 }, Mgr.GetRevireInfo(0).m_lstAllRoleInfo.Select(r => r.m_WinNum));
            Assert.Equal(new[] { "1", "1" }, System.IO.File.ReadAllLines(Mgr.GetLocalFileName()).Where(l => l.Split('\t').Length > 9).Select(l => l.Split('\t')[6]));

            // the scoreboard: each player's buy-in and result
            Tap(G + "btnRecord");
            string screen = Screen();
            Assert.Contains(G + "mRecordView/grItems/Record00/lbName \"player10001\"", screen);
            Assert.Contains(G + "mRecordView/grItems/Record00/lbTotal \"2,000\"", screen);
            Assert.Contains(G + "mRecordView/grItems/Record00/lbWin \"+40\"", screen);
            Assert.Contains(G + "mRecordView/grItems/Record00/goMy", screen);
            Assert.Contains(G + "mRecordView/grItems/Record01/lbName \"机器人\"", screen);
            Assert.Contains(G + "mRecordView/grItems/Record01/lbWin \"-40\"", screen);
        }

        [Fact]
        public void T15_StraddleInsuranceAndSqueezeInARoomWithThoseOptions()
        {
            server.InsuranceSeconds = server.SqueezeSeconds = 1;
            // a code with 7 as its tens digit: straddle, insurance and squeezing
            EnterByInvitation(code: 123474);
            Assert.Contains(G + "lbRoomSet \"盲注：10/20/40\"", Screen());
            // A holds aces, B kings, I 3 4; the board 9 10 Q, then 2 and 6
            server.StackedCards.AddRange(new[] { 141, 142, 131, 132, 33, 44, 91, 102, 124, 21, 63 });
            using (Device a = Join("m8613900000002", 1, code: 123474))
            using (Device b = Join("m8613900000003", 2, code: 123474))
            {
                SitAndBuy(0);
                Tap(G + "btnBegin");

                // on the button after the blinds, I straddle 40; A goes all in, B calls, I call all in
                Until(() => Screen().Contains(G + "lbStraddle \"Straddle:player10001\""));
                Assert.Equal(40, Mgr.GetPosInfoByPosID(0).num);
                Act(a, 1, OperType.Oper_ALLIN);
                Act(b, 2, OperType.Oper_CALL, 1980);
                UntilMyTurn();
                MyAction(V + "goCheckOrCall");

                // before the turn and the river, aces may insure, then I, behind, squeeze the card
                foreach (string card in new[] { "poker_21", "poker_63" })
                {
                    Until(() => Screen().Contains("HUDInfo/lbMsg \"保险购买中\""));
                    a.Wait<InsuranceBegin>();
                    a.Wait<InsuranceTimeOut>();
                    Until(() => Game.mRuPokerItem.gameObject.activeSelf);
                    Assert.Contains(G + "mRuPokerItem/spPoker sprite=" + card, Screen());
                    Assert.Equal(0, b.Wait<RubBegin>().rub_card);
                    Until(() => !Game.mRuPokerItem.gameObject.activeSelf);
                }
                UntilStatus(GameStatus.SETTLEMENT);
                Until(() => Screen().Contains(G + "PlayerItem1/mPlayerInfo/lbWin \"+6,000\""));
            }
        }

        void Program(string line)
        {
            float wait;
            UnityPlayer.Player.Execute(line, console, out wait);
        }
    }
}
