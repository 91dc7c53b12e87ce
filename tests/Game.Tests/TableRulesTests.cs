/*
 * These tests drive the table's rules through the client code. The constructor starts a loopback
 * listener, connects NetworkManager to it and keeps the accepted socket, so Sent<T> can read each
 * framed request the client writes. Enter creates the main role and a flop-stage RoomInfo and
 * passes it to RoomMgr.OnEnterGame. The tests then push server events through RoomMgr and read
 * BasePlayerControl, UIGame, CardUtility and the review file. Requests must be read in the order
 * the client sends them, because Sent takes the next frame and fails on any other type. Dispose
 * disconnects the client before closing the socket and listener.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GameProtocol;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The table's rules: a 6-seat room with blinds 10/20 (para_id 4) and a minimum buy-in of 100
    /// big blinds, fed to RoomMgr as the server's messages are; what the client sends is read from
    /// a loopback socket.
    /// </summary>
    public class TableRulesTests : GameTest
    {
        /// <summary>
        /// These ids are shared by Enter and the tests. ME is the main role, OTHER owns the room
        /// and sits at seat 0, and every message uses ROOM.
        /// </summary>
        const int ME = 10001, OTHER = 10002, ROOM = 7;

        /// <summary>
        /// Port 0 lets the system choose a free port, which the constructor reads back from
        /// LocalEndpoint after Start.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        TcpClient peer;

        public TableRulesTests()
        {
            new GameObject("Anchor_Center");
            new GameObject("GameFramework").AddComponent<UIAnim>();
            // The server clock is set to fixed values before anything reads Now.
            Singleton<ServerTime>.Instance.SyncTime(1700000000, 8);
            listener.Start();
            Singleton<NetworkManager>.Instance.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            // AcceptTcpClient blocks until NetworkManager's connection arrives, so peer is the far
            // end of the client's socket.
            peer = listener.AcceptTcpClient();
            // With this timeout, a request the client never sends fails the read after 5 s instead
            // of hanging the test.
            peer.ReceiveTimeout = 5000;
        }

        public override void Dispose()
        {
            Singleton<NetworkManager>.Instance.Disconnect(false);
            peer.Close();
            listener.Stop();
            base.Dispose();
        }

        T Sent<T>()
        {
            // One frame is read per call. The name check fails the test if another request type
            // arrives first.
            Pack pack = Pack.ReadFrame(peer.GetStream());
            Assert.Equal(typeof(T).Name, pack.Name);
            return pack.GetMessage<T>();
        }

        static int Now
        {
            get { return Singleton<ServerTime>.Instance.CurServerTime; }
        }

        static RoomMgr Mgr
        {
            get { return Singleton<RoomMgr>.Instance; }
        }

        // Logged in with that gold; in room 7 on the flop, pot 300, the other player at seat 0, me at mySeat (-1: standing).
        static void Enter(int myChips, int mySeat = 3, int gold = 100000)
        {
            Singleton<PlayerMain>.Instance.CreateMainRole(new RoleInfo
            {
                roleid = ME,
                rolebaseinfo = new RoleBaseInfo { roleid = ME, name = "me", desc = "" },
                roletreasure = new RoleTreasure { gold = gold, diamond = 100 },
            });
            // The board 142, 131, 92 is ace, king and nine in the rank*10 + suit form used below.
            RoomInfo room = new RoomInfo
            {
                roomid = ROOM,
                owner_id = OTHER,
                game_status = GameStatus.GST_Flop,
                room_status = (int)RoomStatus.RST_Playing,
                oper_pos = -1,
                option = new RoomOptions { name = "table", para_id = 4, small_buy = 100, game_type = GameType.TEXAS },
                potinfo = new PotInfo { card = { 142, 131, 92 }, pot = { 300 } },
            };
            for (int i = 0; i < 6; i++)
            {
                room.pos.Add(new PosInfo { posid = i });
            }
            room.roleinfo.Add(new RoleInfoInRoom { id = OTHER, name = "other", position = 0, jetton = 2000, maxbuy = -1 });
            room.roleinfo.Add(new RoleInfoInRoom { id = ME, name = "me", position = mySeat, jetton = myChips, maxbuy = -1 });
            foreach (RoleInfoInRoom role in room.roleinfo)
            {
                // A standing player at -1 takes no seat. Any other position must be 0 to 5 to
                // index room.pos.
                if (role.position >= 0)
                {
                    PosInfo pos = room.pos[role.position];
                    pos.roleid_cur = role.id;
                    pos.roleStatus = RoleStatus.RS_GAME_PLAY;
                    pos.status = PosStatus.PosState_Play;
                }
            }
            Mgr.OnEnterGame(ROOM, room);
        }

        static BasePlayerControl Control()
        {
            return Object.Instantiate(Resources.Load("Prefab/BasePlayerControl") as GameObject).GetComponent<BasePlayerControl>();
        }

        [Fact]
        public void CallAllInAndRaiseAmountsAndWhichQuickButtonsAreEnabled()
        {
            // The other player bets 100 into 300; I hold 500: call 100, raise at least to 200.
            Enter(500);
            // The other player bets 100 into the 300 pot.
            Mgr.OnOperGame(ROOM, OperType.Oper_RAISE, 100, 0, Now);
            BasePlayerControl ctrl = Control();
            bool isShowFastBtn;
            ctrl.ShowCtrlGroup(out isShowFastBtn, false, true);
            Assert.Equal("跟注\n100", ctrl.lbCheckOrCall.text);
            Assert.Equal("加注", ctrl.lbAllInOrAddRaise.text);
            Assert.True(isShowFastBtn && ctrl.goRaise.activeSelf);
            // The minimum raise is 200, twice the 100 bet.
            Assert.Equal(200, AvatarUtility.GetPlayerMinRaiseNum(ROOM));
            // Pot after calling is 500: half 100 + 250, two thirds 100 + 340, whole 100 + 500 (more than I hold).
            Assert.Equal(new[] { "350", "440", "600" }, new[] { ctrl.lbFast1.text, ctrl.lbFast2.text, ctrl.lbFast3.text });
            // Only the first two quick amounts, 350 and 440, fit in 500 chips. The 600 button and
            // the last two are disabled.
            Assert.Equal(new[] { true, true, false, false, false },
                new[] { ctrl.btn1.isEnabled, ctrl.btn2.isEnabled, ctrl.btn3.isEnabled, ctrl.btn4.isEnabled, ctrl.btn5.isEnabled });

            ctrl.OnClickBtnCheckOrCheck();
            OperGame_Req call = Sent<OperGame_Req>();
            Assert.Equal(OperType.Oper_CALL, call.type);
            Assert.Equal(100, call.num);
            // The first quick button sends a raise of its own label amount, 350.
            ctrl.OnClickBtn1();
            OperGame_Req raise = Sent<OperGame_Req>();
            Assert.Equal(OperType.Oper_RAISE, raise.type);
            Assert.Equal(350, raise.num);

            // With 80 chips the call is all-in and there is no raise.
            Mgr.mMainRoleInfoInRoom.jetton = 80;
            // With 80 chips, less than the 100 to call, the call button becomes all-in for the
            // full 80 and the raise group hides.
            ctrl.ShowCtrlGroup(out isShowFastBtn, false, true);
            Assert.Equal("All In", ctrl.lbCheckOrCall.text);
            Assert.False(ctrl.goRaise.activeSelf);
            ctrl.OnClickBtnCheckOrCheck();
            OperGame_Req allin = Sent<OperGame_Req>();
            Assert.Equal(OperType.Oper_ALLIN, allin.type);
            Assert.Equal(80, allin.num);

            // After my raise to 200 the other goes all-in short (250): I may only call.
            Mgr.mMainRoleInfoInRoom.jetton = 500;
            Mgr.GetRoleInfoByRoleID(OTHER).jetton = 150;
            Mgr.OnOperGameRes(ROOM, OperType.Oper_RAISE, 200, Now);
            Mgr.OnOperGame(ROOM, OperType.Oper_ALLIN, 150, 0, Now);
            ctrl.ShowCtrlGroup(out isShowFastBtn, false, true);
            Assert.Equal("跟注\n50", ctrl.lbCheckOrCall.text);
            Assert.True(Mgr.GetMainRoleIsLastTrunRaiseNum);
            Assert.False(ctrl.goRaise.activeSelf);
        }

        [Fact]
        public void RaiseSliderRunsFromTheMinimumRaiseToAllIn()
        {
            Enter(500);
            Mgr.OnOperGame(ROOM, OperType.Oper_RAISE, 100, 0, Now);
            BasePlayerControl ctrl = Control();
            bool isShowFastBtn;
            ctrl.ShowCtrlGroup(out isShowFastBtn, false, true);
            // The raise slider opens. Its ends are the minimum raise of 200 and the whole stack of
            // 500.
            ctrl.OnClickBtnRaise();
            // 500 - 200 over small blinds of 10: 30 steps, 31 positions.
            Assert.Equal(31, ctrl.sdSelectRaiseNum.numberOfSteps);
            float[] values = { 0f, 0.5f, 1f };
            string[] amounts = new string[3];
            string[] labels = new string[3];
            for (int i = 0; i < values.Length; i++)
            {
                ctrl.sdSelectRaiseNum.value = values[i];
                ctrl.OnAddRaiseValueChange();
                amounts[i] = ctrl.lbAddRaiseNum.text;
                labels[i] = ctrl.lbAddTo.text;
            }
            Assert.Equal(new[] { "200", "300", "500" }, amounts);
            Assert.Equal(new[] { "加注到", "加注到", "All-in" }, labels);
            // Confirming at the slider's top sends an all-in request, not a raise.
            ctrl.OnClickSureAddRaise();
            OperGame_Req req = Sent<OperGame_Req>();
            Assert.Equal(OperType.Oper_ALLIN, req.type);
            Assert.Equal(500, req.num);
        }

        [Fact]
        public void BuyInChecksGoldRoomCapPersonalMaxAndFee()
        {
            // Standing with no chips; ShowAddBet(2) targets seat 2, which the request's position
            // later confirms.
            Enter(0, -1);
            UIGame game = UIFormManager.GetForm<UIGame>();
            game.ShowAddBet(2);
            Assert.True(game.goAddBet.activeSelf);
            // One step is 50 big blinds (1000), the first is the room's 100 big blinds; fee 40, then 150 from 5000.
            Assert.Equal("2,000", game.lbBuyBlindNum.text);
            Assert.Equal("服务费:40", game.lbBuySChange.text);
            // The slider spans 2000 to 10000 in steps of 1000, which is 8 intervals. So 3/8 gives
            // 2000 + 3000 = 5000.
            game.sdBuyBlind.value = 3 / 8f;
            Assert.Equal("5,000", game.lbBuyBlindNum.text);
            Assert.Equal("服务费:150", game.lbBuySChange.text);
            Assert.True(game.btnSureBuy.isEnabled);
            game.OnClickSureBuy();
            BuyJettons_Req buy = Sent<BuyJettons_Req>();
            Assert.Equal(5000, buy.num);
            Assert.Equal(2, buy.position);

            // Gold must cover the buy-in and its fee.
            Singleton<PlayerMain>.Instance.MainRole.roletreasure.gold = 5100;
            // 5100 gold is less than the 5000 buy-in plus its 150 fee, so the gold tip shows and
            // the button label changes.
            game.OnMoneyChange();
            Assert.Equal("个人财富不足，不能购买", game.lbNoteCreaterTips.text);
            Assert.Equal("购买金币", game.lbBtnSureText.text);

            // Chips at the table plus the buy-in stay within the largest buy-in (10 steps, 10000).
            Singleton<PlayerMain>.Instance.MainRole.roletreasure.gold = 100000;
            Mgr.mMainRoleInfoInRoom.jetton = 6000;
            // 6000 chips at the table plus 5000 would make 11000, which is over the 10000 limit,
            // so the button is disabled.
            game.OnBuyBetChange();
            Assert.Equal("超过最大携带不能购买", game.lbNoteCreaterTips.text);
            Assert.False(game.btnSureBuy.isEnabled);

            // Over the personal maximum the host is asked to raise it; then 10 s to wait.
            Mgr.mMainRoleInfoInRoom.jetton = 0;
            Mgr.mMainRoleInfoInRoom.maxbuy = 3000;
            Mgr.mMainRoleInfoInRoom.total = 2000;
            // 2000 already bought plus 5000 would exceed the personal maximum of 3000, so the
            // button turns into an application.
            game.OnBuyBetChange();
            Assert.Equal("申请", game.lbBtnSureText.text);
            game.OnClickSureBuy();
            // The new maximum asked for is 7000, the 2000 already bought plus this 5000.
            Assert.Equal(3000 + 5000 - 1000, Sent<ApplyMaxBuy_Req>().newMax);
            Assert.False(game.btnSureBuy.isEnabled);
            Assert.Equal("倒计时：10s", game.lbBtnSureText.text);
        }

        [Fact]
        public void PokerTypeIsTheBestFiveCards()
        {
            // Card = rank * 10 + suit, ace 14. Each case: hole cards then board, type, best five.
            var cases = new (int[] cards, bool omaha, string type, int[] best)[]
            {
                (new[] { 141, 131, 121, 111, 101, 22, 33 }, false, "皇家同花顺", new[] { 141, 131, 121, 111, 101 }),
                (new[] { 141, 21, 31, 41, 51, 62, 133 }, false, "同花顺", new[] { 51, 41, 31, 21, 141 }),
                (new[] { 91, 92, 93, 94, 132, 131, 22 }, false, "四条", new[] { 91, 92, 93, 94, 132 }),
                (new[] { 81, 82, 83, 132, 133, 134, 22 }, false, "葫芦", new[] { 132, 133, 134, 81, 82 }),
                (new[] { 22, 52, 92, 112, 132, 141, 143 }, false, "同花", new[] { 132, 112, 92, 52, 22 }),
                (new[] { 141, 22, 33, 44, 51, 92, 93 }, false, "顺子", new[] { 51, 44, 33, 22, 141 }),
                (new[] { 71, 72, 73, 121, 42, 23, 94 }, false, "三条", new[] { 71, 72, 73, 121, 94 }),
                (new[] { 143, 133, 142, 131, 92, 54, 23 }, false, "两对", new[] { 142, 143, 131, 133, 92 }),
                (new[] { 101, 102, 141, 73, 54, 33, 24 }, false, "一对", new[] { 101, 102, 141, 73, 54 }),
                (new[] { 141, 122, 93, 74, 51, 32, 23 }, false, "高牌", new[] { 141, 122, 93, 74, 51 }),
                // Omaha: two of the four hole cards, three of the board; four hearts on the board are no flush with one heart in hand.
                (new[] { 141, 132, 123, 24, 21, 51, 71, 91, 94 }, true, "两对", new[] { 91, 94, 21, 24, 141 }),
                (new[] { 141, 131, 22, 33, 21, 51, 71, 92, 94 }, true, "同花", new[] { 141, 131, 71, 51, 21 }),
            };
            // Each chosen card is turned back into rank*10 + suit, and the order is checked too.
            // The ace-low straights list the five first and the ace last.
            foreach (var c in cases)
            {
                CfgDef.CardTypeTips tips = CardUtility.GetPokerType(new List<int>(c.cards), c.omaha);
                Assert.Equal(c.type, tips.m_strTypeName);
                Assert.Equal(c.best, tips.m_lstChooseCard.ConvertAll(p => p.getNum() * 10 + int.Parse(p.getTag())).ToArray());
            }
            // Four cards cannot make five, so no type is returned.
            Assert.Null(CardUtility.GetPokerType(new List<int> { 141, 131, 121, 111 }, false));
        }

        [Fact]
        public void ReviewRecordsEachPlayersWinOrLossInAFileThatReadsBack()
        {
            // River: board A K 9 5 2; both put in 100, I win the 200 with aces and kings.
            Enter(400);
            // The RoomInfo RoomMgr holds is edited in place to the river state before the settle.
            RoomInfo room = Mgr.GetRoomInfoByRoomID();
            room.game_status = GameStatus.GST_River;
            room.potinfo.card.AddRange(new[] { 54, 23 });
            room.potinfo.pot[0] = 200;
            room.pos[3].bet = 100;
            room.pos[3].hand1 = 143;
            room.pos[3].hand2 = 133;
            room.pos[0].bet = 100;
            List<SettltNode> result = new List<SettltNode>
            {
                new SettltNode { posnum = 3, grade = 200, hand1 = 143, hand2 = 133 },
                new SettltNode { posnum = 0, grade = 0, hand1 = 72, hand2 = 62 },
            };
            // The last argument, 5, comes back as the review's hand number.
            Mgr.OnBroadcastSettle(ROOM, result, Now, 0, 5);

            CfgDef.CFG_ReView view = Mgr.GetRevireInfo(0);
            Assert.Equal(200, view.m_TotalBet);
            Assert.Equal(5, view.m_HandNum);
            Assert.Equal(new[] { "other", "me" }, view.m_lstAllRoleInfo.ConvertAll(r => r.m_RoleName).ToArray());
            // Each win is grade minus bet: 200 - 100 = 100 for me and 0 - 100 = -100 for the other
            // player.
            Assert.Equal(new[] { -100, 100 }, view.m_lstAllRoleInfo.ConvertAll(r => r.m_WinNum).ToArray());
            Assert.Equal(new[] { "高牌", "两对" }, view.m_lstAllRoleInfo.ConvertAll(r => r.m_CardType).ToArray());
            // My two hole cards come first, then the best five: aces, kings and the nine kicker.
            Assert.Equal(new[] { 143, 133, 142, 143, 131, 133, 92 }, view.m_lstAllRoleInfo[1].m_lstCard.ToArray());

            string file = Mgr.GetLocalFileName();
            Assert.True(File.Exists(file));
            UIReviewDetail detail = Object.Instantiate(Resources.Load("Prefab/UIReviewDetail") as GameObject).GetComponent<UIReviewDetail>();
            // arItems starts empty, and after InitUI it holds one item per player read back from
            // the file.
            detail.arItems = new ReViewItem[0];
            detail.InitUI(file);
            Assert.Equal("1/1", detail.lbCurrOrTotal.text);
            // Losses and wins are wrapped in different colour markup and carry a sign.
            Assert.Equal(new[] { "[58d68d]-100[-]", "[ff5f5f]+100[-]" }, System.Array.ConvertAll(detail.arItems, i => i.lbWinNum.text));
        }

        [Fact]
        public void SeatsTurnSoTheLocalSeatIsSlotZeroAtTheBottom()
        {
            Enter(0, -1);
            UIGame game = UIFormManager.GetForm<UIGame>();
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, System.Array.ConvertAll(game.arrPlayerItem, p => p.mPlayerInfo.mIdx));

            Mgr.OnPlayerSitDownRes(ROOM, 4, Now);
            // After sitting at seat 4, slot k shows server seat (4 + k) % 6, so seat 4 is slot 0.
            // The mapping below runs the other way: seat 3 becomes slot 5.
            Assert.Equal(new[] { 4, 5, 0, 1, 2, 3 }, System.Array.ConvertAll(game.arrPlayerItem, p => p.mPlayerInfo.mIdx));
            Assert.Equal(new[] { 0, 1, 2, 5 }, System.Array.ConvertAll(new[] { 4, 5, 0, 3 }, s => Mgr.GetClientPosIdxByServerPosIdx(4, s)));
            // Slot 0 takes the table's last place (the bottom), slot i its place i.
            Assert.Equal(ConfRoomCoordinates.Instance.GetLocationConfByIdx(6, 6, true).m_PlayerInfo, game.arrPlayerItem[0].transform.localPosition);
            Assert.Equal(ConfRoomCoordinates.Instance.GetLocationConfByIdx(6, 2, true).m_PlayerInfo, game.arrPlayerItem[2].transform.localPosition);
            // Once seated, the main role's own item is shown.
            Assert.True(game.mMainRoleItem.gameObject.activeSelf);
        }
    }
}
