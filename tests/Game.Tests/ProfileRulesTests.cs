/*
 * These tests pin down the rules behind the player profile and room screens. They cover how VPIP,
 * PFR, AF, 3-bet and c-bet figures fall into style buckets, and how UIAnalysisStyle shows them at
 * different VIP levels. They cover how UIStatistics gives the shark, big fish, tyrant and worker
 * titles and breaks ties, and how PlayerMain sorts, counts and drops repeated tasks and notices.
 * The last test covers how the chip controller picks chips from the room's blind row. The helpers
 * build forms from prefabs and write shared singletons such as the main role, ClubManager and
 * RoomMgr, so each test sets the state it reads before calling the code under test.
 */
using System.Collections.Generic;
using CfgDef;
using GameProtocol;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ProfileRulesTests : GameTest
    {
        // The form or row as its prefab placeholder gives it, in the scene.
        static T Make<T>() where T : Component
        {
            // The prefab is found by the component's type name, so Make<UIStatistics>() loads
            // "Prefab/UIStatistics". The cast needs that resource to be a GameObject, and the
            // prefab must carry T at its root for GetComponent to find it.
            GameObject go = (GameObject)Object.Instantiate(Resources.Load("Prefab/" + typeof(T).Name));
            return go.GetComponent<T>();
        }

        static void SetVip(int vip)
        {
            // The whole main role is replaced, so role state set earlier is gone and only the VIP
            // level differs between calls.
            Singleton<PlayerMain>.Instance.MainRole = new RoleInfo { roleid = 1, rolebaseinfo = new RoleBaseInfo(), roletreasure = new RoleTreasure { vip = vip } };
        }

        [Fact]
        public void VpipBucketsAreTightUnder30AndVeryLooseFrom45()
        {
            // Traced cut points: 0 gets NONE, 14 is very tight, 15 through 29 are tight, 44 is
            // still loose and 45 is the first VERY_LOSSE value. So the lower bounds at 15, 30 and
            // 45 are inclusive, and 0 is handled on its own.
            Assert.Equal(ANALYSIS_VPIP_TYPE.NONE, UIAnalysisStyle.AnalysisVPIP(0));
            Assert.Equal(ANALYSIS_VPIP_TYPE.VERY_TIGHT, UIAnalysisStyle.AnalysisVPIP(14));
            Assert.Equal(ANALYSIS_VPIP_TYPE.TIGHT, UIAnalysisStyle.AnalysisVPIP(15));
            Assert.Equal(ANALYSIS_VPIP_TYPE.TIGHT, UIAnalysisStyle.AnalysisVPIP(29));
            Assert.Equal(ANALYSIS_VPIP_TYPE.LOOSE, UIAnalysisStyle.AnalysisVPIP(44));
            Assert.Equal(ANALYSIS_VPIP_TYPE.VERY_LOSSE, UIAnalysisStyle.AnalysisVPIP(45));
        }

        [Fact]
        public void PfrStyleIsAggressiveAboveHalfTheVpipAndTightUnder30()
        {
            // The first argument is the PFR and the second the VPIP. The style is aggressive only
            // when their ratio is above one half: 11/20 = 0.55 gives TAG, while 10/20 = 0.5 gives
            // TW. The tight or loose half follows the VPIP, so 20 is tight and 30 is loose: 16/30
            // gives LAG and 15/30 gives LW.
            Assert.Equal(ANALYSIS_PFR_TYPE.TAG, UIAnalysisStyle.AnalysisPFR(11, 20));
            Assert.Equal(ANALYSIS_PFR_TYPE.TW, UIAnalysisStyle.AnalysisPFR(10, 20));
            Assert.Equal(ANALYSIS_PFR_TYPE.LAG, UIAnalysisStyle.AnalysisPFR(16, 30));
            Assert.Equal(ANALYSIS_PFR_TYPE.LW, UIAnalysisStyle.AnalysisPFR(15, 30));
        }

        [Fact]
        public void AfIsPassiveUnder1Point4AndAggressiveFrom4()
        {
            // Both AF bounds are inclusive: 1.39 is weak, 1.4 through 3.99 are normal, and 4 is
            // the first aggressive value.
            Assert.Equal(ANALYSIS_AF_TYPE.WEAK, UIAnalysisStyle.AnalysisAF(1.39f));
            Assert.Equal(ANALYSIS_AF_TYPE.NORMAL, UIAnalysisStyle.AnalysisAF(1.4f));
            Assert.Equal(ANALYSIS_AF_TYPE.NORMAL, UIAnalysisStyle.AnalysisAF(3.99f));
            Assert.Equal(ANALYSIS_AF_TYPE.AGGRESSIVE, UIAnalysisStyle.AnalysisAF(4f));
        }

        [Fact]
        public void ThreeBetBucketsAt3_6_9AndCBetAt50_80()
        {
            // Analysis3Bet returns an index from 0 to 3 with inclusive bounds at 3, 6 and 9: 2.9
            // gives 0, 3 and 5.9 give 1, 6 gives 2, and 9 gives 3. AnalysisCBet returns 0 to 2
            // with bounds at 50 and 80. These indices pick the ThreeBetColor and CBetColor entries
            // checked in the next test.
            Assert.Equal(new[] { 0, 1, 1, 2, 3 }, System.Array.ConvertAll(new[] { 2.9f, 3f, 5.9f, 6f, 9f }, UIAnalysisStyle.Analysis3Bet));
            Assert.Equal(new[] { 0, 1, 1, 2 }, System.Array.ConvertAll(new[] { 49.9f, 50f, 79.9f, 80f }, UIAnalysisStyle.AnalysisCBet));
        }

        [Fact]
        public void StyleFiguresComeFromTheExploitsAndNeedAVipAbove201()
        {
            // VPIP 12/80 = 15%, PFR 8/80 = 10% (10/15 > 0.5: tight-aggressive), AF (6+3)/5 = 1.8,
            // 3Bet 3/40 = 7.5%, CBet 20/30 = 66.7%.
            RoleExploits re = new RoleExploits { th = 80, vph = 12, pbh = 8, bn = 6, rn = 3, cn = 5, nth = 40, prbh = 3, pfbh = 30, fcbh = 20 };
            // VIP 202 is the lowest level tried that shows every figure; the second pass below
            // uses 201.
            SetVip(202);
            UIAnalysisStyle style = Make<UIAnalysisStyle>();
            // The same form is filled twice. Clearing it first means the "-" labels after the VIP
            // 201 fill come only from that fill.
            style.ClearData();
            style.SetAnalysisStyleData("A", 7, 0, re);

            // VPIP 12/80 is exactly 15, printed as a whole percent. Its colour is the eVPIPColor
            // entry at the TIGHT bucket index.
            Assert.Equal("15%", style.lbVPIP.text);
            Assert.Equal(UIAnalysisStyle.eVPIPColor[(int)ANALYSIS_VPIP_TYPE.TIGHT], style.lbVPIP.color);
            Assert.Equal("10%", style.lbPFR.text);
            Assert.Equal(UIAnalysisStyle.ePFRColor[(int)ANALYSIS_PFR_TYPE.TAG], style.lbPFR.color);
            // AF is (bn + rn) / cn = 9/5, printed with one decimal.
            Assert.Equal("1.8", style.lbAF.text);
            // 3/40 gives 7.5, which lies in the 6 to 9 bucket, so the colour is index 2.
            Assert.Equal("7.5%", style.lb3Bet.text);
            Assert.Equal(UIAnalysisStyle.ThreeBetColor[2], style.lb3Bet.color);
            // 20/30 gives 66.67, shown rounded to one decimal. It lies between 50 and 80, so the
            // colour is index 1.
            Assert.Equal("66.7%", style.lbCBet.text);
            Assert.Equal(UIAnalysisStyle.CBetColor[1], style.lbCBet.color);

            // At VIP 201 the VPIP still shows, but PFR and 3-bet fall back to "-".
            SetVip(201);
            style.ClearData();
            style.SetAnalysisStyleData("A", 7, 0, re);
            Assert.Equal("15%", style.lbVPIP.text);
            Assert.Equal("-", style.lbPFR.text);
            Assert.Equal("-", style.lb3Bet.text);
        }

        static RoleRecordInRoom Role(string name, int result, int buy, int hand)
        {
            // The role id is the name's first character as a number, so two names with the same
            // initial would share an id.
            return new RoleRecordInRoom { roleid = name[0], rolename = name, result = result, buy = buy, hand = hand };
        }

        // UIStatistics as the game shows it: the header, the rows and the scroll panel carry the
        // collider and panel the prefab gives them.
        static UIStatistics Statistics(params RoleRecordInRoom[] roles)
        {
            // A new GameFramework object with UIAnim is created on every call, and always before
            // the prefab is instantiated.
            new GameObject("GameFramework").AddComponent<UIAnim>();
            UIStatistics form = Make<UIStatistics>();
            form.gameObject.AddComponent<BoxCollider>();
            form.gameObject.AddComponent<UIPanel>();
            form.goPreab.AddComponent<BoxCollider>();
            RoomRecord record = new RoomRecord { roomname = "r", sb = 1, bb = 2 };
            record.roleinfo.AddRange(roles);
            // SetInfo works out all four titles straight from record.roleinfo, so the returned
            // form's labels can be read at once.
            form.SetInfo(record);
            return form;
        }

        [Fact]
        public void TitlesGoToTheBiggestWinnerLoserBuyerAndWorker()
        {
            // Traced: the shark is the largest result, Ann at +600. Among players with hands, the
            // big fish is the largest loss: Bob's -400 beats Dan's -300. The tyrant is the largest
            // buy-in, Cid with 3000, and the worker has the most hands, Dan with 50.
            UIStatistics form = Statistics(
                Role("Ann", 600, 1000, 30), Role("Bob", -400, 1000, 20), Role("Cid", 100, 3000, 25),
                Role("Dan", -300, 2000, 50), Role("Eve", -9000, 9000, 0));

            // Eve played no hand, so she takes neither the big fish nor the tyrant.
            Assert.Equal("Ann", form.lbShark.text);
            Assert.Equal("Bob", form.lbBigFish.text);
            Assert.Equal("Cid", form.lbTyrant.text);
            Assert.Equal("Dan", form.lbWorks.text);
        }

        [Fact]
        public void TiedTitlesGoToTheNextFigureAndAFullTieNamesNobody()
        {
            // Shark tie on result: smaller buy-in. Big fish tie on result and hands: larger buy-in.
            // Worker tie on hands, then result: larger buy-in.
            UIStatistics form = Statistics(
                Role("Ann", 500, 1000, 30), Role("Bob", 500, 800, 40),
                Role("Cid", -500, 1000, 40), Role("Dan", -500, 2000, 40));
            // Ann and Bob both end at +500, so the smaller buy-in of 800 makes Bob the shark. Cid
            // and Dan both lose 500 over 40 hands, so Dan's larger buy-in of 2000 makes him the
            // big fish.
            Assert.Equal("Bob", form.lbShark.text);
            Assert.Equal("Dan", form.lbBigFish.text);
            // Bob, Cid and Dan each played 40 hands. The lower result leaves Cid and Dan at -500,
            // and Dan's larger buy-in decides it.
            Assert.Equal("Dan", form.lbWorks.text);

            // Tyrant and worker tie on buy-in and hands: the lower result.
            form = Statistics(Role("Ann", 200, 3000, 40), Role("Bob", -200, 3000, 40));
            // Both bought in for 3000 and played 40 hands, so both titles fall to the lower
            // result: Bob at -200.
            Assert.Equal("Bob", form.lbTyrant.text);
            Assert.Equal("Bob", form.lbWorks.text);

            // The expected text comes from the same Localize key and fallback, so the test holds
            // whatever that key resolves to.
            string draw = StringUtility.Localize(20000229, "不分胜负");
            // Two identical rows leave every tie-break level equal, so all four titles show the
            // draw text.
            form = Statistics(Role("Ann", 100, 1000, 30), Role("Bob", 100, 1000, 30));
            Assert.Equal(draw, form.lbShark.text);
            Assert.Equal(draw, form.lbBigFish.text);
            Assert.Equal(draw, form.lbTyrant.text);
            Assert.Equal(draw, form.lbWorks.text);
        }

        static CreaterTask Task(int type, int role, int room, int time, int applyMax = 0)
        {
            // In these tests type 1 is a buy-in request carrying an amount in applyMax, type 2 is
            // an entry request, and type 3 is a club application. For a club application the room
            // field holds the club id.
            return new CreaterTask { m_iTaskType = type, m_iRoleID = role, m_iRoomID = room, m_iMsgTime = time, m_iApplyMax = applyMax, m_strRoomName = "r" };
        }

        static void AddClub(int id)
        {
            // CreateClubManager runs before ClubManager.Instance is used; the same club can be
            // added again in a later call.
            ClubManager.CreateClubManager();
            ClubManager.Instance.AddClub(new ClubBaseInfo { club_id = id, club_name = "c" + id });
        }

        [Fact]
        public void TasksAndNoticesAreSortedIntoGameAndClubNews()
        {
            PlayerMain main = Singleton<PlayerMain>.Instance;
            AddClub(5);
            // The game list gets types 1 and 2 for room 100. Type 3 is added with the flag set and
            // goes to club news under club 5.
            main.AddTask(Task(1, 11, 100, 1000, 400));
            main.AddTask(Task(2, 12, 100, 1000));
            main.AddTask(Task(3, 13, 5, 1000), true);
            // Notices of types 1 to 8 all name room 100. Types 1 to 7 are sorted into game news
            // and type 8 into club news.
            for (int type = 1; type <= 8; type++)
            {
                main.AddNotMessage(new RoomNoteMessage { m_iMessageType = type, m_iRommid = 100 });
            }

            Assert.Equal(new[] { 1, 2 }, main.GetDoingTaskByType(enumPokerNewType.Game).ConvertAll(t => t.m_iTaskType));
            Assert.Equal(new[] { 3 }, main.GetDoingTaskByType(enumPokerNewType.Club).ConvertAll(t => t.m_iTaskType));
            Assert.Empty(main.GetDoingTaskByType(enumPokerNewType.SNG));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, main.GetNotMessageByType(enumPokerNewType.Game).ConvertAll(m => m.m_iMessageType));
            // Notice 8 sits in club news but still names room 100, and the room count below
            // includes all eight notices.
            Assert.Equal(new[] { 8 }, main.GetNotMessageByType(enumPokerNewType.Club).ConvertAll(m => m.m_iMessageType));
            // Club tasks are not counted as tasks of a room.
            Assert.Equal(2 + 8, main.GetDoingTaskNumByRoomID(100));
        }

        [Fact]
        public void TheSameRequestWithin60SecondsIsDroppedAndLaterReplacesTheOldOne()
        {
            PlayerMain main = Singleton<PlayerMain>.Instance;
            AddClub(5);

            // Entry request: dropped up to 60 s after the first, replaced after.
            main.AddTask(Task(2, 12, 100, 1000));
            // 1060 is exactly 60 s after 1000 and is still dropped, so the window includes its
            // end. 1061 replaces the first request rather than being added beside it.
            main.AddTask(Task(2, 12, 100, 1060));
            Assert.Equal(1000, main.GetDoingTaskByType(enumPokerNewType.Game)[0].m_iMsgTime);
            main.AddTask(Task(2, 12, 100, 1061));
            Assert.Equal(new[] { 1061 }, main.GetDoingTaskByType(enumPokerNewType.Game).ConvertAll(t => t.m_iMsgTime));

            // Buy-in request: within 60 s only the same amount is dropped; a new amount replaces it.
            main.AddTask(Task(1, 11, 100, 2000, 400));
            main.AddTask(Task(1, 11, 100, 2010, 400));
            // 2010 repeats the amount 400 within 60 s and is dropped. 2020 brings 800 and replaces
            // it, so one buy-in task with 800 is left.
            main.AddTask(Task(1, 11, 100, 2020, 800));
            List<CreaterTask> buy = main.GetDoingTaskByType(enumPokerNewType.Game).FindAll(t => t.m_iTaskType == 1);
            Assert.Equal(new[] { 800 }, buy.ConvertAll(t => t.m_iApplyMax));

            // Club application: dropped within 60 s; a later one replaces it but keeps the first time.
            main.AddTask(Task(3, 13, 5, 3000), true);
            // 3030 is 30 s after 3000 and is dropped. 3100 is 100 s later and replaces the task
            // with a new object, but the time stays 3000.
            main.AddTask(Task(3, 13, 5, 3030), true);
            CreaterTask first = main.GetDoingTaskByType(enumPokerNewType.Club)[0];
            main.AddTask(Task(3, 13, 5, 3100), true);
            List<CreaterTask> club = main.GetDoingTaskByType(enumPokerNewType.Club);
            Assert.Single(club);
            Assert.NotSame(first, club[0]);
            Assert.Equal(3000, club[0].m_iMsgTime);
        }

        [Fact]
        public void ChipChoiceIsTheLargestChipThatFitsMoreThanTenTimesInTheBigBlind()
        {
            RoomMgr mgr = Singleton<RoomMgr>.Instance;
            // The room id set here matches the id passed to every broadcast below.
            mgr.CurrentRoomid = 7;
            // Blind rows 9, 8, 7, 1: big blinds 1000, 200, 100, 2. 1000 / 100 = 10 is not more than
            // ten, so 1000 picks 50; 2 fits no chip and falls back to 1.
            foreach (int[] c in new[] { new[] { 9, 50 }, new[] { 8, 10 }, new[] { 7, 5 }, new[] { 1, 1 } })
            {
                mgr.OnBroadcastRoomInfo(7, 0, new RoomInfo { option = new RoomOptions { para_id = c[0] } }, 0, 0);
                Assert.Equal(c[1], Singleton<XiazhuController>.Instance.GetHighest());
            }
            // This check comes after the last broadcast in the loop, which used row 1.
            Assert.Equal(10, Singleton<XiazhuController>.Instance.GetPotLowest());
            Assert.Equal(new List<int> { 1, 5, 10, 50, 100, 500, 5000 }, Singleton<XiazhuController>.Instance.GetPotList());
        }
    }
}
