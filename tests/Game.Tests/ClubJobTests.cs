using System.Linq;
using System.Text.RegularExpressions;
using GameProtocol;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Clubs, C1-C19, as the UnityPlayer runs them: the player here is 13900000001; the other
    /// players are devices speaking the protocol.
    /// </summary>
    public class ClubJobTests : JobTest
    {
        /// <summary>
        /// My login; Phone prefixes every number with "m86" before the device logs in with it.
        /// </summary>
        const string Me = "13900000001";
        /// <summary>
        /// Path prefixes as Screen prints them: each line starts at the anchor under a UI root
        /// camera, so these also work with Find and Tap.
        /// </summary>
        const string Lobby = "Anchor_Center/UILobby/";
        const string Club = "Anchor_Center/UIClub/";
        const string Box = "Anchor_Center_Up/UIMessageBox/";

        public ClubJobTests()
        {
            UnityEngine.Debug.Output = console;     // the game's log goes with the screen into a failure's message
        }

        /// <summary>
        /// base.Dispose runs first so anything logged while the base tears down still lands in the
        /// captured console; the shared Debug.Output is only then put back for the next test.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            UnityEngine.Debug.Output = System.Console.Error;
        }

        Device Phone(string number)
        {
            return new Device(server.Port, "m86" + number);
        }

        /// <summary>A club founded from a device (city 北京); with approval false applicants join at once.</summary>
        static int Found(Device founder, string name, bool approval = true)
        {
            // City 101 is the one the screens show as 北京 in C4 and C7. The founder's device waits
            // for CreateClub_Res and takes the new id from its clubinfo.
            founder.Send(new CreateClub_Req { club_name = name, club_city = 101 });
            int id = founder.Wait<CreateClub_Res>().clubinfo.club_id;
            // Approval is on by default. Turning it off is a second round trip, create_switch = 0,
            // which the test waits out so that no later Join races it.
            if (!approval)
            {
                founder.Send(new ModifyClubInfo_Req { club_id = id, create_switch = 0 });
                founder.Wait<ModifyClubInfo_Res>();
            }
            return id;
        }

        /// <summary>
        /// With approval on, this only waits for the acknowledgement: the member joins once the
        /// founder agrees (see C10). With approval off, the server adds the member at once.
        /// </summary>
        static void Join(Device member, int clubId)
        {
            member.Send(new ApplyClub_Req { club_id = clubId, verify_msg = "hi" });
            member.Wait<ApplyClub_Res>();
        }

        /// <summary>
        /// Set only by MyClub and by C16. GamePlayed callers that pass myRole must run one of them
        /// first; otherwise it stays 0.
        /// </summary>
        int myRole;     // my role id, known once my device logged in

        /// <summary>My club, founded from my own device before I log in here.</summary>
        int MyClub(string name = "Mine", bool approval = true)
        {
            // The device logs in and disposes before LoginAs, so the game's own session is the
            // only one using this number afterwards.
            using (Device me = Phone(Me))
            {
                myRole = me.RoleId;
                return Found(me, name, approval);
            }
        }

        /// <summary>
        /// Matches the rolename GamePlayed gives each player, so a name on screen can be compared
        /// with the device's role id.
        /// </summary>
        static string Name(int roleId)
        {
            return "player" + roleId;
        }

        static int MyId
        {
            // The id the game holds for the logged-in player, so it is only meaningful after
            // LoginAs.
            get { return AvatarUtility.GetPlayerID(); }
        }

        void UntilShows(string text)
        {
            UntilScreen(s => s.Contains(text), text);
        }

        void UntilMatches(string pattern)
        {
            UntilScreen(s => Regex.IsMatch(s, pattern), pattern);
        }

        /// <summary>
        /// A timeout is rethrown as a test failure carrying the whole screen and the captured log,
        /// so a failing run shows what was drawn at the moment it gave up.
        /// </summary>
        void UntilScreen(System.Func<string, bool> shows, string what)
        {
            try
            {
                Until(() => shows(Screen()));
            }
            catch (System.TimeoutException)
            {
                throw new Xunit.Sdk.XunitException("not shown: " + what + "\n" + Screen() + "\nlog:\n" + console);
            }
        }

        /// <summary>The next message of that type the device got that matches (earlier ones are skipped).</summary>
        static T Next<T>(Device d, System.Func<T, bool> which)
        {
            // Non-matching messages of type T are taken and dropped, so a later Wait<T> on the
            // same device will not see them. Any other outcome rests on Wait's own limit of 10.
            while (true)
            {
                T m = d.Wait<T>(10);
                if (which(m)) return m;
            }
        }

        void CloseBox(string text)
        {
            // Waits for the box's content label before reading, because the box may open some
            // frames after the tap that caused it.
            UntilShows(Box + "lbContent");
            Assert.Contains(text, Screen());
            Tap(Box + "btnOK");
            // Either the box closes or its text changes. The second case covers one box that is
            // followed at once by another, as in C6 and C12, where the next CloseBox must find the
            // new text.
            Until(() => !UIFormManager.IsActive<UIMessageBox>() || !Screen().Contains(text));
        }

        /// <summary>A back button, pressed once the screen is settled (it ignores presses under an overlay or box).</summary>
        void Back(string path)
        {
            try
            {
                // All three overlays are checked together: a capture overlay, the wait block shown
                // during a request, and a message box. Any one of them would swallow the tap.
                Until(() => !UICaptureScreenshot.IsShowed() && !UIWaitBlock.IsShowed() && !UIFormManager.IsActive<UIMessageBox>());
            }
            catch (System.TimeoutException)
            {
                throw new Xunit.Sdk.XunitException("not settled for " + path + "\n" + Screen());
            }
            Tap(path);
        }

        void OpenClub(int clubId)
        {
            // The trailing space ends the id in the screen line, which is the path, a space and
            // the label. Waiting for "ClubGrid/12 " therefore cannot be satisfied by club 123.
            UntilShows("ClubGrid/" + clubId + " ");
            Tap(Lobby + "uiClub_Have/ClubGrid/" + clubId);
            // Opening is only done once both the chat tab is current and the UIClub form is
            // active; tapping earlier would hit the lobby.
            Until(() => ClubManager.Instance.CurClubType == UITypeEnum.Club_chat && UIFormManager.IsActive<UIClub>());
        }

        void OpenInfo(int clubId)
        {
            OpenClub(clubId);
            // The member list must have arrived before the info page is opened, or the member
            // counts on it would still be empty.
            Until(() => ClubManager.Instance.GetClubMemberList(clubId) != null);
            Tap(Club + "uiClub_Chat/btnInfo");
            UntilShows("uiClub_Admin/ClubID \"ID：" + clubId + "\"");
        }

        /// <summary>From the lobby's club tab (with or without clubs) to the search, a club found by key.</summary>
        void Search(string key, bool haveClubs)
        {
            Tap(Lobby + (haveClubs ? "uiClub_Have" : "uiClub_None") + "/btnJoinClub");
            Until(() => UnityPlayer.Player.Find(Club + "uiClub_Join") != null);
            Type(Club + "uiClub_Join/uin_Search", key);
            Tap(Club + "uiClub_Join/btnSearch");
        }

        /// <summary>The path of the object whose child's screen line ends so (e.g. "/ul_Name \"Aces\"").</summary>
        string PathOf(string lineEnd)
        {
            UntilShows(lineEnd);
            // Lines are trimmed of the trailing carriage return before matching. The first
            // matching line in screen order wins. For example,
            // "Anchor_Center/UIClub/uiClub_Join/grid/0000/ul_Name \"Aces\"" with end "/ul_Name
            // \"Aces\"" gives "Anchor_Center/UIClub/uiClub_Join/grid/0000", a row path that Tap
            // accepts.
            string line = Screen().Split('\n').Select(l => l.TrimEnd()).First(l => l.EndsWith(lineEnd));
            return line.Substring(0, line.Length - lineEnd.Length);
        }

        int Sent<T>()
        {
            // Counts every request of T that the server has received in this test, matched by type
            // name.
            return server.Received.Count(p => p.Name == typeof(T).Name);
        }

        T LastSent<T>()
        {
            // Enumerable.Last throws when no request of T was received, so callers either wait for
            // one first or expect the game to have sent it already.
            return server.Received.Last(p => p.Name == typeof(T).Name).GetMessage<T>();
        }

        /// <summary>A game played at a club table, as the table part reports it when the room ends.</summary>
        void GamePlayed(int clubId, string room, int sb, params int[] roleHands)
        {
            // The room ran from an hour ago until now, in server seconds. For example, sb 5 gives
            // bb 10 and room id 905, which C15 reads back as "5/10".
            int now = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            RoomRecord record = new RoomRecord { clubid = clubId, roomid = 900 + sb, roomname = room, sb = sb, bb = sb * 2, starttime = now - 3600, end_time = now };
            // roleHands alternates role id and hands, so its length must be even. Each player buys
            // 200. With C11's (myRole, 50, a, 120, b, 10), totalhand becomes 120 and totalbuy 600.
            for (int i = 0; i < roleHands.Length; i += 2)
            {
                record.roleinfo.Add(new RoleRecordInRoom { roleid = roleHands[i], rolename = "player" + roleHands[i], hand = roleHands[i + 1], buy = 200 });
                record.totalhand = System.Math.Max(record.totalhand, roleHands[i + 1]);
                record.totalbuy += 200;
            }
            // The server receives the record as if a table had ended, and then feeds history,
            // hands and honor points from it.
            server.ClubGameOver(record);
        }

        [Fact]
        public void C1_AfterLoginTheClubTabListsMyClubsAndAsksTheirMembers()
        {
            int clubId = MyClub("Aces");

            LoginAs(Me);

            // "1/50" is the member count over the cap. The lobby row only appears after the club
            // list arrived.
            UntilShows("uiClub_Have/ClubGrid/" + clubId + " \"Aces  1/50\"");
            Assert.DoesNotContain("uiClub_None", Screen());
            // The game asks for each listed club's members by itself after login; the test only
            // watches the request arrive.
            Until(() => server.Received.Any(p => p.Name == "GetClubMember_Req" && p.GetMessage<GetClubMember_Req>().club_id == clubId));
        }

        [Fact]
        public void C2_CreatingAClubChecksNameAndCityThenListsIt()
        {
            LoginAs(Me);
            Tap(Lobby + "uiClub_None/btnCreateClub");
            UntilShows("uiCreate_Have/SurplusText \"剩余可建立的俱乐部数：1\"");

            // The name checks run in order: empty name, too long, refused words, then missing
            // city. None of them may send CreateClub_Req, which the assert below confirms.
            Tap(Club + "uiCreate_Have/btnCreate");
            CloseBox("请为您的俱乐部取个名！");
            Type(Club + "uiCreate_Have/uIn_ClubName", "德州扑克之家俱乐部");
            Tap(Club + "uiCreate_Have/btnCreate");
            CloseBox("名字超长");
            Type(Club + "uiCreate_Have/uIn_ClubName", "fuck club");
            Tap(Club + "uiCreate_Have/btnCreate");
            UntilShows("有非法字符,请检查后重新输入");
            Type(Club + "uiCreate_Have/uIn_ClubName", "皇家");
            Tap(Club + "uiCreate_Have/btnCreate");
            CloseBox("请选择一个地区");
            Assert.Equal(0, Sent<CreateClub_Req>());
            // The photo picker opened and cancelled: the club is still created, with no icon.
            NativeTools.GetTools().Cancel = true;
            Tap(Club + "uiCreate_Have/btnGoIcon");
            NativeTools.GetTools().Cancel = false;

            Tap(Club + "uiCreate_Have/btnArea");
            Tap("Anchor_Center/UICity/AreaObjectList0/0001AreaInfo0(Clone)");
            Tap("Anchor_Center/UICity/AreaObjectList/0001AreaInfo(Clone)/CityInfo(Clone)");
            Tap(Club + "uiCreate_Have/btnCreate");

            // A fresh test server gives the first club it creates the id 100001; after creation
            // the lobby switches to uiClub_Have.
            UntilShows("uiClub_Have/ClubGrid/100001 \"皇家  1/50\"");
            CreateClub_Req sent = LastSent<CreateClub_Req>();
            Assert.Equal("皇家", sent.club_name);
            Assert.Equal(101, sent.club_city);
            Assert.Equal(0, sent.club_icon);

            // VIP 201 founds one club: no slot left, the shop is offered.
            Tap(Lobby + "uiClub_Have/btnCreateClub");
            UntilShows(Club + "uiCreate_None/goBuy");
            Tap(Club + "uiCreate_None/btnGoBuy");
            Until(() => UIFormManager.IsActive<UIShop>());
        }

        [Fact]
        public void C3_TheCityListGoesFromAreasToCitiesAndFillsTheCallersLabel()
        {
            LoginAs(Me);
            Tap(Lobby + "uiClub_None/btnCreateClub");
            Tap(Club + "uiCreate_Have/btnArea");
            UntilShows("AreaObjectList0/0001AreaInfo0(Clone)/mName \"中国大陆\"");
            Assert.Contains("AreaObjectList0/0006AreaInfo0(Clone)/mName \"美国\"", Screen());

            // Tapping an area moves the list down one level to that area's cities; btnBack returns
            // to level 0, the area list, which the assert checks.
            Tap("Anchor_Center/UICity/AreaObjectList0/0001AreaInfo0(Clone)");
            UntilShows("CityInfo(Clone)[1]/mName \"上海\"");
            Back("Anchor_Center/UICity/btnBack");
            Assert.Equal(0, Singleton<ConfCity>.Instance.CurLevel);
            Tap("Anchor_Center/UICity/AreaObjectList0/0001AreaInfo0(Clone)");
            // [1] picks the second CityInfo(Clone) child. Picking a city closes the list and
            // writes the city into the label of the page that opened it.
            Tap("Anchor_Center/UICity/AreaObjectList/0001AreaInfo(Clone)/CityInfo(Clone)[1]");

            Until(() => !UIFormManager.IsActive<UICity>());
            Assert.Contains("uiCreate_Have/ClubArea \"上海\"", Screen());
        }

        [Fact]
        public void C4_SearchListsFoundClubsAndShowsOnesDetails()
        {
            int clubId, founderId;
            // The founder's device is disposed before login, so the club exists without its
            // founder being online.
            using (Device founder = Phone("13900000002"))
            {
                clubId = Found(founder, "Aces");
                founderId = founder.RoleId;
            }
            LoginAs(Me);

            Search("nothing", false);
            CloseBox("没有找到相关俱乐部，请更换搜索条件再试");
            // A partial key ("Ace") is enough for the search to list "Aces".
            Type(Club + "uiClub_Join/uin_Search", "Ace");
            Tap(Club + "uiClub_Join/btnSearch");
            string row = PathOf("/ul_Name \"Aces\"");
            Assert.Contains(row + "/ul_ID \"ID：" + clubId + "\"", Screen());
            Assert.Contains(row + "/ul_City \"北京\"", Screen());

            Tap(row);
            Until(() => server.Received.Any(p => p.Name == "GetClubInfo_Req"));
            UntilShows("uiClub_SearchInfo/ul_FounderName \"" + Name(founderId) + "\"");
            string screen = Screen();
            Assert.Contains("uiClub_SearchInfo/ul_ClubName \"Aces\"", screen);
            Assert.Contains("uiClub_SearchInfo/ul_MemberNum \"1/50\"", screen);
            Assert.Contains("uiClub_SearchInfo/ul_ClubCity \"北京\"", screen);
            Assert.Contains("uiClub_SearchInfo/go_ClubStar sprite=Star", screen);
            Assert.Contains(Club + "uiClub_SearchInfo/goJoin", screen);
        }

        [Fact]
        public void C5_ApplyingSendsTheRequestOrJoinsAClubWithoutApproval()
        {
            Device founder = Phone("13900000002");
            int waits = Found(founder, "Aces");
            Device other = Phone("13900000003");
            int open = Found(other, "Open", approval: false);
            LoginAs(Me);

            Search("Aces", false);
            Tap(PathOf("/ul_Name \"Aces\""));
            Tap(Club + "uiClub_SearchInfo/btnApplyJoin");
            // The apply box is prefilled with a greeting carrying my player name, so MyId must
            // already be known.
            UntilShows("uiClub_Add/ul_Input input=\"Hi,我是" + Name(MyId) + "\"");
            Type(Club + "uiClub_Add/ul_Input", "我是傻逼");
            Tap(Club + "uiClub_Add/btnSendApply");
            UntilShows("有非法字符,请检查后重新输入");
            Type(Club + "uiClub_Add/ul_Input", "请让我加入");
            Tap(Club + "uiClub_Add/btnSendApply");
            CloseBox("申请消息已成功发送");
            // The request is forwarded to the founder's device with the message the second,
            // accepted text.
            VerifyJoinClub_Req asked = founder.Wait<VerifyJoinClub_Req>();
            Assert.Equal(waits, asked.club_id);
            Assert.Equal("请让我加入", asked.verify_msg);

            Until(() => ClubManager.Instance.CurClubType == UITypeEnum.Search);
            Back(Club + "uiSearch/btnBack");
            UntilShows(Club + "uiClub_Join/uin_Search");
            Type(Club + "uiClub_Join/uin_Search", "Open");
            Tap(Club + "uiClub_Join/btnSearch");
            Tap(PathOf("/ul_Name \"Open\""));
            Tap(Club + "uiClub_SearchInfo/btnApplyJoin");
            Tap(Club + "uiClub_Add/btnSendApply");
            // With approval off, sending the application alone is enough: the lobby lists the club
            // with two members and the founder's device gets member_join for me.
            UntilShows("uiClub_Have/ClubGrid/" + open + " \"Open  2/50\"");
            Assert.Equal(MyId, Next<BroadcastMemChange>(other, c => c.type == MemChangeType.member_join).who);
            founder.Dispose();
            other.Dispose();
        }

        [Fact]
        public void C6_AnApplicantsClubsAreListedAndMyClubIsSharedWithHim()
        {
            Device other = Phone("13900000003");
            int shared = Found(other, "Shared", approval: false);
            Device applicant = Phone("13900000002");
            Found(applicant, "His");
            Join(applicant, shared);
            int mine;
            using (Device me = Phone(Me))
            {
                mine = Found(me, "Mine");
                Join(me, shared);
            }
            // Sent after my own device logged out, so the application is pending when the game
            // loads it at login.
            applicant.Send(new ApplyClub_Req { club_id = mine, verify_msg = "hi" });
            applicant.Wait<ApplyClub_Res>();
            LoginAs(Me);

            OpenInfo(mine);
            Tap(Club + "uiClub_Admin/btnGoApply");
            UntilShows("uiClub_Apply/grid/0000/ul_Name \"" + Name(applicant.RoleId) + "\"");
            Tap(Club + "uiClub_Apply/grid/0000/btnApplyerInfo");
            UntilShows("UIMember_info/ul_MemberName \"" + Name(applicant.RoleId) + "\"");
            Tap("Anchor_Center/UIMember_info/btnHaveClub");
            UntilShows("ClubInfo(Clone)/ul_Name \"His\"");
            Assert.Contains("ClubInfo(Clone)/ul_Name \"Shared\"", Screen());
            // The club list on the card is asked for the applicant's role id, not mine.
            Assert.Equal(applicant.RoleId, LastSent<GetClubListWithRid_Req>().role_id);
            Back("Anchor_Center/UIClubList/btnBack");

            Tap("Anchor_Center/UIMember_info/btnShareClub");
            UntilShows("UIClubList/ul_Name \"分享俱乐部\"");
            // Sharing a club the target already belongs to must be refused before any confirmation
            // box.
            Tap(PathOf("/ul_Name \"Shared\"") + "/btnClubItem");
            CloseBox("玩家已在该俱乐部中！");
            Tap(PathOf("/ul_Name \"Mine\"") + "/btnClubItem");
            // Two boxes follow each other, the confirmation and then the result, which CloseBox's
            // text-change wait allows.
            CloseBox("是否向" + Name(applicant.RoleId) + "分享俱乐部“Mine”");
            CloseBox("分享成功！");
            ClubNoticeMsg notice = applicant.Wait<PushNotification>().club_msg.Single();
            Assert.Equal(mine, notice.club_id);
            Assert.Contains(Name(MyId) + "向你分享了俱乐部Mine", notice.notification);
            applicant.Dispose();
            other.Dispose();
        }

        [Fact]
        public void C7_TheInfoPageShowsTheClubAndItsFounderSetsApprovalAndSound()
        {
            int clubId = MyClub("Aces");
            Device member = Phone("13900000002");
            LoginAs(Me);
            OpenInfo(clubId);
            string screen = Screen();
            Assert.Contains("uiClub_Admin/ClubName \"Aces\"", screen);
            Assert.Contains("uiClub_Admin/ClubArea \"北京\"", screen);
            Assert.Contains("uiClub_Admin/ClubStar \"一星俱乐部\"", screen);
            Assert.Contains("uiClub_Admin/ClubMember \"俱乐部成员：1/50\"", screen);
            Assert.Contains("uiClub_Admin/ClubExit_Diss \"解散\"", screen);
            Assert.Contains("uiClub_Admin/tgCheckSwitch toggle=on", screen);
            Assert.Contains(Club + "uiClub_Admin/goStar", screen);

            // Approval off: the toggle and the method the prefab wires to it.
            Tap(Club + "uiClub_Admin/tgCheckSwitch");
            Tap(Club + "uiClub_Admin/OnCheckSwitch");
            Until(() => Sent<ModifyClubInfo_Req>() == 1);
            Assert.Equal(0, LastSent<ModifyClubInfo_Req>().create_switch);
            // No verify_msg is set, and code 0 means the server accepted the member at once now
            // that approval is off.
            member.Send(new ApplyClub_Req { club_id = clubId });
            Assert.Equal(0, member.Wait<ApplyClub_Res>().code);
            UntilShows("uiClub_Admin/ClubMember \"俱乐部成员：2/50\"");

            Tap(Club + "uiClub_Admin/tgCheckMsg");
            Tap(Club + "uiClub_Admin/OnCheckMsg");
            // The game keeps this switch per club in a text file under the club root, one entry
            // "id^value"; 0 follows the toggle being switched off.
            Assert.Contains(clubId + "^0", System.IO.File.ReadAllText(AvatarUtility.GetClubRootPath() + "/ClubMsgSwitch.txt"));

            // the data page: a typed name is checked and sent (another club's name is refused), a chosen city is sent
            Found(member, "Kings");
            Tap(Club + "uiClub_Admin/btnGoInfoEdit");
            UntilShows("uiClub_info/uin_Name input=\"Aces\"");
            Type(Club + "uiClub_info/uin_Name", "fuck club");
            UntilShows("有非法字符,请检查后重新输入");
            Type(Club + "uiClub_info/uin_Name", "Kings");
            CloseBox("俱乐部名称已存在");
            // A refused rename must leave the cached club info unchanged.
            Assert.Equal("Aces", ClubManager.Instance.GetCurClubInfo(clubId).club_name);
            Type(Club + "uiClub_info/uin_Name", "Queens");
            CloseBox("修改成功");
            UntilShows("uiClub_Admin/ClubName \"Queens\"");
            // The accepted rename is pushed to the member's device as ModifyClubInfo.
            Assert.Equal("Queens", member.Wait<ModifyClubInfo>().club_name);
            Tap(Club + "uiClub_Admin/btnGoInfoEdit");
            Tap(Club + "uiClub_info/btnCity");
            Tap("Anchor_Center/UICity/AreaObjectList0/0002AreaInfo0(Clone)");
            Tap("Anchor_Center/UICity/AreaObjectList/0001AreaInfo(Clone)/CityInfo(Clone)");
            // The second area's first city is 201 on the wire and "香港岛" on the page once it is
            // drawn again.
            Assert.Equal(201, member.Wait<ModifyClubInfo>().club_city);
            Tap(Club + "uiClub_info/btnBack");
            UntilShows("uiClub_Admin/ClubArea \"香港岛\"");
            Tap(Club + "uiClub_Admin/btnBack");
            UntilShows("ClubGrid/" + clubId + " \"Queens  2/50\"");
            member.Dispose();
        }

        [Fact]
        public void C8_AStarLevelCostingMoreThanMyDiamondsOffersTheRecharge()
        {
            int clubId = MyClub("Aces");
            LoginAs(Me);
            OpenInfo(clubId);
            Tap(Club + "uiClub_Admin/btnGoStar");
            // Star item 302 costs 300 diamonds while the account holds 100, so buying it must fail
            // on the client.
            UntilShows("uiStarItem(Clone)302/ul_Num \"300\"");
            Assert.Contains("uiClub_Star/ul_MoneyNum \"100\"", Screen());
            Assert.Contains("uiClub_Star/ul_CurClubLvl \"一星俱乐部\"", Screen());

            Tap(Club + "uiClub_Star/uiStarItemList/uiStarItem(Clone)302/btnStarItem");
            CloseBox("您正在购买 二星俱乐部\n有效期30天");
            // The purchase is refused locally and the recharge page opens. No StoreBuyGoods_Req
            // may reach the server.
            CloseBox("购买失败\n钻石不够，是否前往购买钻石？");
            Until(() => UIFormManager.IsActive<UICharge>());
            Assert.Equal(0, Sent<StoreBuyGoods_Req>());
        }

        [Fact]
        public void C9_APaidNoticeCostsDiamondsStartsTheCooldownAndReachesTheMembers()
        {
            int clubId = MyClub("Aces", approval: false);
            Device member = Phone("13900000002");
            Join(member, clubId);
            LoginAs(Me);
            OpenInfo(clubId);
            Tap(Club + "uiClub_Admin/btnPushNote");
            UntilShows("UIClubNote/lbCostNum \"10\"");
            // OnClickBtn2 is a wired method called by name, like the other taps on method names.
            Tap(Club + "UIClubNote/OnClickBtn2");
            UntilShows("UIClubNote/ipNoteContent input=\"将于XX时XX分建立牌局\"");
            Type(Club + "UIClubNote/ipNoteContent", "今晚八点开局");
            Tap(Club + "UIClubNote/OnClickSendMessage");

            // Only the start of the countdown label is matched, since its seconds keep changing.
            UntilShows("UIClubNote/lbTime \"倒计时:");
            Assert.Contains("UIClubNote/btnSend (disabled)", Screen());
            BroadcastMemChange notice = Next<BroadcastMemChange>(member, c => c.type == MemChangeType.change_message);
            Assert.Equal("[Aces]俱乐部推送:今晚八点开局", notice.message_content);
            // The notice costs the 10 shown above; 100 diamonds minus 10 gives 90 once the balance
            // update arrives.
            Until(() => AvatarUtility.GetPlayerJewel() == 90);
            member.Dispose();
        }

        [Fact]
        public void C10_TheFounderApprovesOneApplicantAndRefusesAnotherWithAReason()
        {
            int clubId = MyClub("Aces");
            Device first = Phone("13900000002");
            Device second = Phone("13900000003");
            LoginAs(Me);
            UntilShows("ClubGrid/" + clubId + " \"Aces  1/50\"");
            first.Send(new ApplyClub_Req { club_id = clubId, verify_msg = "我是老玩家" });
            second.Send(new ApplyClub_Req { club_id = clubId, verify_msg = "让我进" });
            // "(2)" is the badge of pending applications, which appears once both requests reached
            // the founder.
            UntilShows("ClubGrid/" + clubId + " \"Aces  1/50  (2)\"");

            OpenInfo(clubId);
            Assert.Contains("uiClub_Admin/goAminNewsNum \"2\"", Screen());
            Tap(Club + "uiClub_Admin/btnGoApply");
            string firstRow = PathOf("/ul_Msg \"我是老玩家\"");
            Assert.Contains(firstRow + "/ul_Name \"" + Name(first.RoleId) + "\"", Screen());
            PathOf("/ul_Msg \"让我进\"");

            Tap(firstRow + "/goAgree");
            // Only the approval with code 0 is taken; any earlier response on the device is
            // skipped.
            ApplyClub_Res joined = Next<ApplyClub_Res>(first, r => r.code == 0);
            Assert.Equal(clubId, joined.clubinfo.club_id);
            Frames(2);  // the list is drawn again without him

            // The refused row is looked up again because the list was rebuilt without the first
            // applicant and row names may have shifted.
            Tap(PathOf("/ul_Msg \"让我进\"") + "/goRefuse");
            UntilShows(Club + "uiClub_Apply/goRefuse/extInfo");
            Type(Club + "uiClub_Apply/goRefuse/extInfo", "人满了");
            Tap(Club + "uiClub_Apply/btnRefuse");
            ClubNoticeMsg refused = second.Wait<PushNotification>(10).club_msg.Single();
            Assert.Equal(ClubNoticeType.ntc_type_join_club, refused.type);
            Assert.Equal("人满了", refused.extinfo);
            Until(() => !Screen().Contains("uiClub_Apply/grid/0000/ul_Name"));
            // The game's answers in order: 0 approves the first applicant, 1 refuses the second.
            Assert.Equal(new[] { 0, 1 }, server.Received.Where(p => p.Name == "VerifyJoinClub_Res").Select(p => p.GetMessage<VerifyJoinClub_Res>().code));
            // An applicant arriving while the list is open shows at once.
            second.Send(new ApplyClub_Req { club_id = clubId, verify_msg = "再试一次" });
            PathOf("/ul_Msg \"再试一次\"");
            first.Dispose();
            second.Dispose();
        }

        [Fact]
        public void C11_TheMemberListSortsByHandsAndSearchesByName()
        {
            int clubId = MyClub("Aces", approval: false);
            Device a = Phone("13900000002");
            Device b = Phone("13900000003");
            Join(a, clubId);
            Join(b, clubId);
            // Hands per player: a 120, me 50, b 10, in one 1/2 room.
            GamePlayed(clubId, "夜场", 1, myRole, 50, a.RoleId, 120, b.RoleId, 10);
            LoginAs(Me);
            OpenInfo(clubId);
            Tap(Club + "uiClub_Admin/btnGoMember");
            UntilShows("uiClub_Member/ul_Num \"(3/50)\"");

            // Hands, most first; then fewest first.
            UntilMatches("grid/0000/ul_Hands \"120\"[\\s\\S]*grid/0001/ul_Hands \"50\"[\\s\\S]*grid/0002/ul_Hands \"10\"");
            Tap(Club + "uiClub_Member/OnClickHandsSort");
            UntilMatches("grid/0000/ul_Hands \"10\"[\\s\\S]*grid/0002/ul_Hands \"120\"");
            Assert.DoesNotContain("uiClub_Member/SearchInfo", Screen());   // no search row before a search

            // The search matches the typed role id. Frames(3) lets the filtered list replace the
            // full one before the screen is read.
            Type(Club + "uiClub_Member/uin_Search", b.RoleId.ToString());
            Frames(3);
            string screen = Screen();
            Assert.DoesNotContain("uiClub_Member/Drag", screen);   // the results only
            Assert.Contains("uiClub_Member/SearchDrag/SearchPanel/0000/ul_Name \"" + Name(b.RoleId) + "\"", screen);
            Assert.DoesNotContain("SearchPanel/0001", screen);
            Assert.DoesNotMatch("SearchPanel/0000/(goOperation/)?go(Kick|UpDown)Us", screen);    // admin buttons only in 管理
            // Clearing the key must bring back the full list, still sorted fewest hands first,
            // which puts 120 at row 0002.
            Type(Club + "uiClub_Member/uin_Search", "");
            Frames(3);
            Assert.Contains("uiClub_Member/Drag/grid/0002/ul_Hands \"120\"", Screen());
            Assert.DoesNotContain("uiClub_Member/SearchDrag", Screen());
            a.Dispose();
            b.Dispose();
        }

        [Fact]
        public void C12_TheFounderPromotesDemotesWithinTheLevelsCapAndKicks()
        {
            int clubId = MyClub("Aces", approval: false);
            Device a = Phone("13900000002");
            Device b = Phone("13900000003");
            Join(a, clubId);
            Join(b, clubId);
            int theirs = Found(b, "Theirs", approval: false);
            using (Device me = Phone(Me)) Join(me, theirs);
            LoginAs(Me);
            // Waiting here makes Theirs's member list arrive before mine, so a member list drawn
            // later cannot be overwritten by an earlier reply.
            Until(() => ClubManager.Instance.GetClubMemberList(theirs) != null);    // its members drawn before mine
            OpenInfo(clubId);
            Tap(Club + "uiClub_Admin/btnGoMember");
            UntilShows("uiClub_Member/ul_Num \"(3/50)\"");
            Tap(Club + "uiClub_Member/btnAdmin");
            UntilShows("uiClub_Member/ul_Admin \"完成\"");
            // Row names are four digits and RowOf returns the parsed number, so "000" + row
            // assumes fewer than ten rows.
            string row = Club + "uiClub_Member/Drag/grid/000" + RowOf(a.RoleId) + "/";
            Assert.Contains(row + "goOperation/goKickUs", Screen());

            Tap(row + "btnUp_Down");
            Assert.Equal(0, a.Wait<AdvancementClubMem>().type);
            // Screen lines begin with "Anchor_Center/", so dropping it still gives a suffix that
            // Contains finds.
            UntilShows(row.Substring("Anchor_Center/".Length) + "goAdminTag sprite=administrator");
            // One admin at one star.
            Tap(Club + "uiClub_Member/Drag/grid/000" + RowOf(b.RoleId) + "/btnUp_Down");
            // At one star the cap is one admin; a has just taken that place, so promoting b must
            // be refused locally.
            CloseBox("当前俱乐部等级最大拥有1位管理员");
            // The admin kicks b: my open page follows.
            a.Send(new KickCLub_Req { club_id = clubId, role_id = b.RoleId });
            UntilShows("uiClub_Member/ul_Num \"(2/50)\"");
            Tap(Club + "uiClub_Member/btnAdmin");
            row = Club + "uiClub_Member/Drag/grid/000" + RowOf(a.RoleId) + "/";
            Tap(row + "btnUp_Down");
            // type 1 on the second tap demotes a, where type 0 above promoted.
            Assert.Equal(1, a.Wait<AdvancementClubMem>().type);

            Tap(row + "btnKick");
            CloseBox("是否确定将" + Name(a.RoleId) + "踢出俱乐部？");
            BroadcastMemChange kicked = Next<BroadcastMemChange>(a, c => c.type == MemChangeType.remove_member);
            Assert.Equal(a.RoleId, kicked.who);
            UntilShows("uiClub_Member/ul_Num \"(1/50)\"");
            Assert.DoesNotContain("\"" + Name(a.RoleId) + "\"", Screen());
            Tap(Club + "uiClub_Member/btnAdmin");   // on and off: every row walked is a member's
            Tap(Club + "uiClub_Member/btnAdmin");
            // Debug.Output is the captured console, so an exception logged while the rows were
            // walked would show here.
            Assert.DoesNotContain("Exception", console.ToString());

            // A member of b's club: b's card shows no promote or kick; kicked while the card is open.
            Back(Club + "uiClub_Member/btnBack");
            Back(Club + "uiClub_Admin/btnBack");
            Back(Club + "uiClub_Chat/btnBack");
            OpenInfo(theirs);
            Tap(Club + "uiClub_Admin/btnGoMember");
            Tap(Club + "uiClub_Member/Drag/grid/000" + RowOf(b.RoleId) + "/btnMemberInfo");
            UntilShows("UIMember_info/ul_MemberName \"" + Name(b.RoleId) + "\"");
            Assert.DoesNotMatch("UIMember_info/(goAdmin/|goKickMem/)?go(Up_Down|Kick)\\b", Screen());
            b.Send(new KickCLub_Req { club_id = theirs, role_id = MyId });
            UntilShows(Box + "lbContent \"您被移除了俱乐部！\"");
            Tap(Box + "btnOK");     // the club's box, then the card's
            CloseBox("您被移除了俱乐部！");
            UntilScreen(s => !s.Contains("ClubGrid/" + theirs) && s.Contains(Lobby + "uiClub_Have/ClubGrid/" + clubId) && !s.Contains("UIMember_info"), "the lobby without b's club or the card");
            a.Dispose();
            b.Dispose();
        }

        int RowOf(int roleId)
        {
            // After the wait, only rows of the latest drawing remain, so at most one row can hold
            // the role id, as Single requires.
            Frames(2);  // rows of an earlier drawing leave at the frame's end
            UIClub_Member list = UIFormManager.GetForm<UIClub>().uiClub_Member;
            // Rows with no RoleInfo are skipped along with inactive ones; int.Parse turns "0002"
            // into 2.
            return list.grid.transform.Cast<Transform>().Select(t => t.GetComponent<UIClub_MemberInfo>())
                .Where(c => c.gameObject.activeSelf && c.RoleInfo != null && c.RoleInfo.role_id == roleId).Select(c => int.Parse(c.name)).Single();
        }

        [Fact]
        public void C13_AMemberLeavesAndTheFounderDismissesWithTheSmsCode()
        {
            Device founder = Phone("13900000002");
            int theirs = Found(founder, "Theirs", approval: false);
            Device otherFounder = Phone("13900000004");
            int other = Found(otherFounder, "Other", approval: false);
            int mine;
            using (Device me = Phone(Me))
            {
                Join(me, theirs);
                Join(me, other);
                mine = Found(me, "Mine", approval: false);
            }
            Device member = Phone("13900000003");
            Join(member, mine);
            LoginAs(Me);

            OpenInfo(theirs);
            // The exit button reads as leaving for a member and as dismissing for a founder (see
            // Mine below).
            Assert.Contains("uiClub_Admin/ClubExit_Diss \"退出\"", Screen());
            Tap(Club + "uiClub_Admin/btnExitClub");
            CloseBox("是否确定退出 Theirs 俱乐部？");
            Until(() => ClubManager.Instance.GetCurClubInfo(theirs) == null);
            Next<BroadcastMemChange>(founder, c => c.type == MemChangeType.member_outof);
            Until(() => !Screen().Contains("ClubGrid/" + theirs));
            Assert.Contains("ClubGrid/" + mine + " ", Screen());

            OpenInfo(mine);
            Tap(Club + "uiClub_Admin/btnExitClub");
            // Dismissing my own club opens the SMS check page instead of a box.
            Until(() => UIFormManager.IsActive<UIDismissClub>());
            Tap("Anchor_Center/UIDismissClub/BtnGetVerificationCode");
            UntilShows("已向创始人" + Name(MyId) + "的注册手机发送了验证码");
            // The server logs the code it would text; the test reads it from the captured console.
            // If no line matches, Groups[1].Value is empty and an empty code is typed.
            string code = Regex.Match(console.ToString(), "verification code for " + Me + ": (\\d+)").Groups[1].Value;
            Type("Anchor_Center/UIDismissClub/in_VerificationCode", code);
            Tap("Anchor_Center/UIDismissClub/BtnDismiss");

            UntilScreen(s => !s.Contains("ClubGrid/" + mine) && s.Contains("ClubGrid/" + other), "the lobby without my club");
            Assert.DoesNotContain("UIDismissClub", Screen());
            BroadcastMemChange dismissed = Next<BroadcastMemChange>(member, c => c.type == MemChangeType.founder_dismiss);
            Assert.Equal(mine, dismissed.info.club_id);

            // The other club is dismissed while I read its honor rules, over the honor board and the club.
            OpenInfo(other);
            Tap(Club + "uiClub_Admin/btnHonor");
            Until(() => UIFormManager.IsActive<UIHonor>());
            Tap("Anchor_Center/UIHonor/OnClickRule");
            UntilShows("UIHonorRule/ui_Introduce");
            // Another club's founder dismisses it from its device, with the EXIT_CLUB_DISS type.
            otherFounder.Send(new ExitClub_Req { club_id = other, type = (int)ExitClubResult.EXIT_CLUB_DISS });
            CloseBox("俱乐部创始人解散了该俱乐部！");
            UntilShows(Lobby + "uiClub_None");
            Assert.DoesNotContain("UIHonor", Screen());
            founder.Dispose();
            otherFounder.Dispose();
            member.Dispose();
        }

        [Fact]
        public void C14_ChatSendsAndShowsLinesFetchesMissedOnesPlaysVoiceAndClears()
        {
            int clubId = MyClub("Aces", approval: false);
            Device member = Phone("13900000002");
            Join(member, clubId);
            // The line is sent before login, so it is missed and must be fetched. The "(1)" badge
            // in the lobby counts it.
            member.Send(new ChatInClub_Req { club_id = clubId, msg = "在吗" });
            member.Wait<ChatInClub_Res>();
            LoginAs(Me);

            // The line said while I was away: a badge, then the line.
            UntilShows("ClubGrid/" + clubId + " \"Aces  2/50  (1)\"");
            OpenClub(clubId);
            UntilShows("uiClub_Chat/ChatGrid/0000 \"" + Name(member.RoleId) + ": 在吗\"");

            Type(Club + "uiClub_Chat/uin_Chat", "大家好");
            Tap(Club + "uiClub_Chat/btnSend");
            Next<ChatInClub>(member, c => c.msg == "大家好");
            UntilShows("\"" + Name(MyId) + ": 大家好\"");

            member.Send(new ChatInClub_Req { club_id = clubId, type = 1, msg = "voice-1" });
            string voiceLine = "\"" + Name(member.RoleId) + ": [语音]\"";
            UntilShows(voiceLine);
            string voice = Screen().Split('\n').Select(l => l.Trim()).First(l => l.EndsWith(voiceLine));
            // The row path is everything before the first space of its screen line; paths here
            // contain no spaces.
            Tap(voice.Substring(0, voice.IndexOf(' ')));
            // Tapping a voice line asks the server for that speaker's voice.
            Until(() => Sent<GetVoiceInCLub_Req>() == 1);
            Assert.Equal(member.RoleId, LastSent<GetVoiceInCLub_Req>().role_id);

            // Two members leave, the second in a later second under 100 ms: its line sorts after the first's.
            Device other = Phone("13900000003");
            Join(other, clubId);
            Until(() => ClubManager.Instance.GetClubMember(clubId, other.RoleId) != null);
            // The first exit is placed mid-second, between 200 and 600 ms. The second is sent only
            // after the server clock has passed the first line's second and the local clock is
            // under 30 ms. The two lines therefore fall in different seconds while the later one
            // has the smaller millisecond part.
            Until(() => System.DateTime.Now.Millisecond >= 200 && System.DateTime.Now.Millisecond < 600);
            other.Send(new ExitClub_Req { club_id = clubId });
            Until(() => ChatLine(clubId, Name(other.RoleId) + "退出了俱乐部！") != null);
            ChatMsg first = ChatLine(clubId, Name(other.RoleId) + "退出了俱乐部！");
            Until(() => Singleton<ServerTime>.Instance.CurServerTime > first.time && System.DateTime.Now.Millisecond < 30);
            member.Send(new ExitClub_Req { club_id = clubId });
            Until(() => ChatLine(clubId, Name(member.RoleId) + "退出了俱乐部！") != null);
            // The later line must still sort after the first, so sort_time has to order by the
            // second before the sub-second part.
            Assert.True(ChatLine(clubId, Name(member.RoleId) + "退出了俱乐部！").sort_time > first.sort_time);

            Tap(Club + "uiClub_Chat/btnInfo");
            Tap(Club + "uiClub_Admin/btnCleanClubChat");
            CloseBox("是否确定清空Aces俱乐部聊天记录？");
            Back(Club + "uiClub_Admin/btnBack");
            Until(() => ClubManager.Instance.CurClubType == UITypeEnum.Club_chat);
            Assert.DoesNotContain("uiClub_Chat/ChatGrid/", Screen());
            member.Dispose();
            other.Dispose();
        }

        static ChatMsg ChatLine(int clubId, string text)
        {
            // Null until the line has arrived, which is why callers poll with it first.
            return ChatManager.Instance().GetClubChatData(clubId).GetChatAllList().FirstOrDefault(m => m.msg == text);
        }

        [Fact]
        public void C15_HistoryListsTheClubsGamesAndMonthsAndOpensAGamesRecord()
        {
            int clubId = MyClub("Aces");
            GamePlayed(clubId, "夜场", 5, myRole, 80);
            LoginAs(Me);
            OpenInfo(clubId);
            // The history button shows only for gold and star players (UIClub_Admin.cs:282): the method it is wired to.
            Tap(Club + "uiClub_Admin/btnHistory");
            UntilShows("lbRoomName \"夜场\"");
            string row = Screen().Split('\n').Select(l => l.Trim()).First(l => l.EndsWith("lbRoomName \"夜场\""));
            // Keeps the row's path and drops the label, so sibling labels can be checked under the
            // same row.
            row = row.Substring(0, row.IndexOf("/lbRoomName"));
            Assert.Contains(row + "/lbDesc \"5/10\"", Screen());
            Assert.Contains(row + "/lbHandsNum \"80手\"", Screen());

            Tap(row + "/OnBtnReqDetail");
            UntilShows("UIStatistics/lbTime");
            Assert.Contains("总时长", Screen());
            Assert.Contains("UIStatistics/lbClubName \"Aces\"", Screen());
            Assert.Equal(1, Sent<GetGameRecord_Req>());
            Tap("Anchor_Center/UIStatistics/OnBack");
            Until(() => !UIFormManager.IsActive<UIStatistics>());

            Tap("Anchor_Center/UIClubHistory/btnOldMonthHistory");
            // The expected year and month are taken at UTC+8, which is the month the list is
            // checked to show first.
            System.DateTime now = System.DateTime.UtcNow.AddHours(8);
            UntilShows("ul_Year \"" + now.Year + "\"");
            Assert.Contains("ul_Month \"" + now.Month + "\"", Screen());
        }

        [Fact]
        public void C16_TheHonorBoardListsSortsAndSearchesTheClubsPoints()
        {
            int clubId;
            using (Device me = Phone(Me))
            {
                myRole = me.RoleId;
                clubId = Found(me, "Aces", approval: false);
                // Rule for the 1/2 level: 2 points per 100 hands. With a at 300 hands and me at
                // 100, the board reads 6 and 2.
                me.Send(new ModifyClubAchievementCalcFormula_Req { club_id = clubId, infos = { new ClubAchievementCalcFormula { sb = 1, bb = 2, hands = 100, hand_achievements = 2 } } });
                me.Wait<ModifyClubAchievementCalcFormula_Res>();
            }
            Device a = Phone("13900000002");
            Join(a, clubId);
            GamePlayed(clubId, "夜场", 1, myRole, 100, a.RoleId, 300);
            LoginAs(Me);
            OpenInfo(clubId);
            Tap(Club + "uiClub_Admin/btnHonor");

            UntilShows("uiHonorList/grid/0000/ul_MemName \"" + Name(a.RoleId) + "\"");
            string screen = Screen();
            Assert.Contains("uiHonorList/grid/0000/ul_HonorNum \"6\"", screen);
            Assert.Contains("uiHonorList/grid/0001/ul_MemName \"" + Name(MyId) + "\"", screen);
            Assert.Contains("uiHonorList/grid/0001/ul_HonorNum \"2\"", screen);
            // Sorting flips the order, so I, with 2 points, come first.
            Tap("Anchor_Center/UIHonor/uiHonorList/OnClickHonorSort");
            UntilShows("uiHonorList/grid/0000/ul_MemName \"" + Name(MyId) + "\"");

            Type("Anchor_Center/UIHonor/uin_Search", a.RoleId.ToString());
            UntilShows("uiHonorListSearch/grid/0000/ul_MemName \"" + Name(a.RoleId) + "\"");
            Assert.DoesNotContain("uiHonorListSearch/grid/0001/ul_MemName", Screen());
            a.Dispose();
        }

        [Fact]
        public void C17_TheFounderCorrectsAndClearsPointsAndOutsidersSeeAShownBoard()
        {
            int clubId;
            using (Device me = Phone(Me))
            {
                clubId = Found(me, "Aces", approval: false);
                me.Send(new ModifyClubAchievementCalcFormula_Req { club_id = clubId, infos = { new ClubAchievementCalcFormula { sb = 1, bb = 2, hands = 100, hand_achievements = 2 } } });
                me.Wait<ModifyClubAchievementCalcFormula_Res>();
            }
            Device a = Phone("13900000002");
            Join(a, clubId);
            int shown = Found(a, "Shown");
            // a's own club, with its board shown to outsiders (achi_switch 1), for the last step.
            a.Send(new ModifyClubAchi_Req { club_id = shown, achi_switch = 1 });
            a.Wait<ModifyClubAchi_Res>();
            GamePlayed(clubId, "夜场", 1, a.RoleId, 300);
            LoginAs(Me);
            OpenInfo(clubId);
            Tap(Club + "uiClub_Admin/btnHonor");
            UntilShows("uiHonorList/grid/0000/ul_HonorNum \"6\"");

            Tap("Anchor_Center/UIHonor/uiHonorList/grid/0000/BtnHonorDetails");
            UntilShows("UIHonorDetails/ul_CurHonor \"6\"");
            Assert.DoesNotMatch("ui_CorrectNum|goEllipsisTtem", Screen());     // no correction yet
            Tap("Anchor_Center/UIHonorDetails/OpenCorrect");
            // A correction of 2 entered after opening Correct takes 6 down to 4, sent as modifys
            // -2.
            Type("Anchor_Center/UIHonorDetails/goCorrect/ui_CorrectNum", "2");
            Tap("Anchor_Center/UIHonorDetails/BtnModifyOk");
            UntilShows("UIHonorDetails/ul_CurHonor \"4\"");
            Assert.Equal(-2, LastSent<ModifyClubRoleAchievement_Req>().modifys);
            string details = Screen();
            Assert.Contains("goPlusItem(Clone)/content \"[878787]在俱乐部的手数共[-][53bfe2]300[-][878787]手[-]\"", details);
            Assert.Contains("goPlusItem(Clone)/honor \"6\"", details);
            // The correction line is followed by its own honor label "-2" on the next screen line.
            Assert.Matches("创始人点数修正\"\\s+\\S+/honor \"-2\"", details);
            Back("Anchor_Center/UIHonorDetails/btnBack");
            UntilShows("uiHonorList/grid/0000/ul_HonorNum \"4\"");   // the board covered by the details is drawn again

            Tap("Anchor_Center/UIHonor/OpenMore");
            Tap("Anchor_Center/UIHonor/OpenClear");
            Tap("Anchor_Center/UIHonor/OnClickClear");
            // Clearing points is broadcast to members as dump_honor, and every row then reads 0.
            Next<BroadcastMemChange>(a, c => c.type == MemChangeType.dump_honor);
            UntilShows("uiHonorList/grid/0000/ul_HonorNum \"0\"");
            Assert.DoesNotContain("ul_HonorNum \"4\"", Screen());
            Tap("Anchor_Center/UIHonor/uiHonorList/grid/0000/BtnHonorDetails");
            UntilShows("创始人点数清空\"");
            Back("Anchor_Center/UIHonorDetails/btnBack");

            // Showing the board to outsiders; and as one, another club's shown board.
            Tap("Anchor_Center/UIHonor/tgCheckSwitch");
            Tap("Anchor_Center/UIHonor/OnCheckSwich");
            // LastSent is polled until the request for my club shows up; a's earlier request for
            // Shown also matched this type.
            Until(() => LastSent<ModifyClubAchi_Req>().club_id == clubId);
            Assert.Equal(1, LastSent<ModifyClubAchi_Req>().achi_switch);
            Back("Anchor_Center/UIHonor/btnBack");
            Until(() => !UIFormManager.IsActive<UIHonor>());
            Back(Club + "uiClub_Admin/btnBack");
            Back(Club + "uiClub_Chat/btnBack");
            Search("Shown", true);
            Tap(PathOf("/ul_Name \"Shown\""));
            UntilShows(Club + "uiClub_SearchInfo/goBtnHonor");
            Tap(Club + "uiClub_SearchInfo/btnHonor");
            // An outsider opens the rules of a club whose board is shown. The formula request must
            // name that club, and no failure text may appear.
            Until(() => UIFormManager.IsActive<UIHonorRule>() && !UIWaitBlock.IsShowed());
            Assert.Equal(shown, LastSent<GetClubAchievementCalcFormula_Req>().club_id);
            Assert.Contains("UIHonorRule/ui_Introduce input=\"未填写介绍\"", Screen());
            Assert.DoesNotContain("获取俱乐部成就点计算方式失败", Screen());
            a.Dispose();
        }

        [Fact]
        public void C18_TheFounderEditsTheHonorRulesPerBlindLevel()
        {
            int clubId = MyClub("Aces", approval: false);
            Device member = Phone("13900000002");
            Join(member, clubId);
            LoginAs(Me);
            OpenInfo(clubId);
            Tap(Club + "uiClub_Admin/btnHonor");
            Until(() => UIFormManager.IsActive<UIHonor>());
            Tap("Anchor_Center/UIHonor/OnClickRule");
            UntilShows("UIHonorRule/ui_Introduce input=\"未填写介绍\"");
            Assert.Contains("UIHonorRule/ulSet \"设置\"", Screen());

            const string Rule = "Anchor_Center/UIHonorRule/";
            const string Hands = Rule + "goHonorPanel/goHonorInfo(Clone)/";
            Tap(Rule + "BtnSet");
            // Setting starts at the lowest level, 1/2; the edits below apply to its first rule
            // row.
            UntilShows("UIHonorRule/Ul_BB \"1/2\"");
            Tap(Hands + "btnNumSetPlusOn");
            Tap(Hands + "btnNumSetOff");
            Tap(Hands + "btnNumSetPlusOn");
            Tap(Hands + "btnNumSetOff");
            Tap(Hands + "btnHandSetPlusOn");
            Tap(Hands + "btnNumSetOff");
            // The next blind level: the slider and the method the prefab wires to it.
            Type(Rule + "Sd_BB", "0.125");
            Tap(Rule + "OnBetValueChange");
            UntilShows("UIHonorRule/Ul_BB \"2/4\"");
            // [7] is the eighth row named goHonorInfo(Clone), counted from 0 among same-named
            // children.
            Tap(Rule + "goHonorPanel/goHonorInfo(Clone)[7]/btnNumSetPlusOn");
            Tap(Rule + "goHonorPanel/goHonorInfo(Clone)[7]/btnNumSetOff");
            Type(Rule + "ui_Introduce", "每200手得2分");
            Tap(Rule + "BtnSet");

            Until(() => Sent<ModifyClubAchievementCalcFormula_Req>() == 1);
            ModifyClubAchievementCalcFormula_Req sent = LastSent<ModifyClubAchievementCalcFormula_Req>();
            Assert.Equal("每200手得2分", sent.intro);
            // One formula is sent per blind level, keyed by sb.
            ClubAchievementCalcFormula one = sent.infos.Single(f => f.sb == 1);
            Assert.Equal(200, one.hands);
            Assert.Equal(2, one.hand_achievements);
            Assert.Equal(1, sent.infos.Single(f => f.sb == 2).royal_achievements);
            // Changing the rules is broadcast to members as leve_change_honor.
            Next<BroadcastMemChange>(member, c => c.type == MemChangeType.leve_change_honor);

            Back(Rule + "btnBack");
            Tap("Anchor_Center/UIHonor/OnClickRule");
            UntilShows("UIHonorRule/ui_Introduce input=\"每200手得2分\"");
            Assert.Contains("goHonorInfo(Clone)/ul_HonorNum \"2\"", Screen());
            member.Dispose();
        }

        [Fact]
        public void C19_ClubNoticesReachMyInboxAndMyClubIsSharedAsText()
        {
            Device founder = Phone("13900000002");
            int theirs = Found(founder, "Theirs");
            int mine = MyClub("Mine");
            LoginAs(Me);
            UntilShows("ClubGrid/" + mine + " ");
            Search("Theirs", true);
            Tap(PathOf("/ul_Name \"Theirs\""));
            Tap(Club + "uiClub_SearchInfo/btnApplyJoin");
            Tap(Club + "uiClub_Add/btnSendApply");
            CloseBox("申请消息已成功发送");
            VerifyJoinClub_Req asked = founder.Wait<VerifyJoinClub_Req>();
            // The founder approves, promotes, then kicks me, which produces three club notices in
            // my inbox.
            founder.Send(new VerifyJoinClub_Res { club_id = theirs, applyer_id = asked.applyer_id, code = 0 });
            Until(() => ClubManager.Instance.GetCurClubInfo(theirs) != null);
            founder.Send(new AdvancementClubMem_Req { club_id = theirs, role_id = asked.applyer_id, type = 0 });
            founder.Send(new KickCLub_Req { club_id = theirs, role_id = asked.applyer_id });
            Until(() => ClubManager.Instance.GetCurClubInfo(theirs) == null);

            Tap(Lobby + "btnMe");
            // A row 0002 means at least three notices are listed.
            UntilShows("UIMe/NewsGrid/0002");
            string screen = Screen();
            Assert.Contains("你被移出了俱乐部Theirs\"", screen);
            Assert.Contains("你成为了俱乐部Theirs的管理员\"", screen);
            Assert.Contains("你已加入俱乐部Theirs\"", screen);
            Back("Anchor_Center/UIMe/btnBack");

            OpenInfo(mine);
            Tap(Club + "uiClub_Admin/btnShare");
            Until(() => UIFormManager.IsActive<UIShare>());
            Tap(Club + "UIShare/OnClickWeixin");
            // Activity records each native request as a dictionary; the share goes out as a
            // sendWXText request with its text under "txt".
            Until(() => UnityPlayer.Player.Activity.Requests.Any(r => (string)r["uri"] == "sendWXText"));
            string text = (string)UnityPlayer.Player.Activity.Requests.Last(r => (string)r["uri"] == "sendWXText")["txt"];
            Assert.Contains("搜索俱乐部：Mine，ID:" + mine, text);
            founder.Dispose();
        }
    }
}
