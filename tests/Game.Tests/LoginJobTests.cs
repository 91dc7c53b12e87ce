/*
 * Drives the client through start and login as a player would, tapping and typing on named UI
 * paths and waiting on the screen dump. It then checks what the screens show, what the test server
 * received and what PlayerPrefs kept. Settings written to PlayerPrefs before the first wait are
 * read at start, so several tests set them first. The two helpers count server packets by message
 * type name and dismiss the shared message box once its text is checked.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GameProtocol;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Start and login, L1-L8, as the UnityPlayer runs them.</summary>
    public class LoginJobTests : JobTest
    {
        const string Box = "Anchor_Center_Up/UIMessageBox";

        /// <summary>
        /// Counts the packets the server received whose name equals the message type's name. It
        /// counts every packet of that type since the server started, including those from other
        /// devices.
        /// </summary>
        int Sent<T>()
        {
            return server.Received.Count(p => p.Name == typeof(T).Name);
        }

        /// <summary>
        /// Waits for the message box, requires the text anywhere in the screen dump, then taps OK.
        /// Later steps therefore start with the box closed.
        /// </summary>
        void CloseBox(string text)
        {
            Until(() => UIFormManager.IsActive<UIMessageBox>());
            Assert.Contains(text, Screen());
            Tap(Box + "/btnOK");
        }

        [Fact]
        public void L1_StartShowsTheLoginScreenWithVersionSavedAccountAndCountry()
        {
            // These keys are read at start to fill in the login fields; country code 2 is shown as
            // 中国香港 +852.
            PlayerPrefs.SetString("SYUserID", "13900000001");
            PlayerPrefs.SetString("SYUserPassword", "pw");
            PlayerPrefs.SetInt("SY_LastChooseCCode", 2);

            UntilLoginScreen();

            string screen = Screen();
            Assert.Contains("UILogin/lbVersion \"ver 1.0.0(100)\"", screen);
            Assert.Contains("UILogin/edUserName input=\"13900000001\"", screen);
            Assert.Contains("UILogin/edPassword input=\"pw\"", screen);
            Assert.Contains("UILogin/lbArea \"中国香港 +852\"", screen);
            // The start asks the platform activity for sInit, which the recorded requests show.
            Assert.Contains("sInit", UnityPlayer.Player.Activity.Requests.Select(r => r["uri"]));

            // The web tool serves a newer version: the start asks for the update.
            GameServer.WebTool.Major = "101";
            // Only the version served differs, and it is enough to replace the login screen with
            // the forced update message.
            Restart();
            Until(() => Screen().Contains("游戏客户端必须更新才能继续游戏!"));
        }

        [Fact]
        public void L2_PhoneLoginChecksItsInputThenLogsInOrShowsTheRefusal()
        {
            // Both empty-field checks below run on the client, so no Login_Req reaches the server
            // until both fields hold text.
            UntilLoginScreen();
            Tap("Anchor_Center/UILogin/OnClickLogin");
            CloseBox("请输入账号！");
            Type("Anchor_Center/UILogin/edUserName", "10000");
            Tap("Anchor_Center/UILogin/OnClickLogin");
            CloseBox("请输入密码！");
            Assert.Equal(0, Sent<Login_Req>());

            // The stand-in refuses the account 10000.
            Type("Anchor_Center/UILogin/edPassword", "x");
            Tap("Anchor_Center/UILogin/OnClickLogin");
            Until(() => Screen().Contains("登陆错误:401002"));
            // After a refusal the login panel stays open, so the player can try again without
            // restarting.
            Assert.True(UIFormManager.GetForm<UILogin>().goLogin.activeInHierarchy);

            LoginAs("13900000002");
            // The lobby is reached only after the login reply; the club list request and the time
            // sync are sent after it.
            Until(() => Sent<GetClubList_Req>() > 0 && Sent<SyncTime_Req>() > 0);
            // The uid sent is the phone number prefixed with m86, not the bare number.
            Assert.Equal("m8613900000002", server.Received.Last(p => p.Name == "Login_Req").GetMessage<Login_Req>().uid);
            Assert.Equal(10001, AvatarUtility.GetPlayerID());
            Assert.Contains("UILobby", Screen());
        }

        [Fact]
        public void L3_GuestLoginInReviewModeBindingAPhoneAndFacebookLogin()
        {
            GameServer.WebTool.Review = 1;
            UntilLoginScreen();
            // The guest button is shown only with Review set on the web tool before start.
            Assert.True(UIFormManager.GetForm<UILogin>().btGuest.gameObject.activeInHierarchy);

            Tap("Anchor_Center/UILogin/OnClickGuest");
            Until(() => UIFormManager.IsActive<UILobby>());
            // The guest's generated id is kept under SYGAMEUserID, and the restart below reuses
            // it.
            string guestId = PlayerPrefs.GetString("SYGAMEUserID");
            Assert.StartsWith("guest", guestId);

            // The guest binds a phone from its page; that phone then signs in to the guest's role.
            RoleBaseInfo guest = Singleton<PlayerMain>.Instance.MainRole.rolebaseinfo;
            Tap("Anchor_Center/UILobby/btnMe");
            Tap("Anchor_Center/UIMe/btnBindPhone");
            Type("Anchor_Center/UIRegister/inPhoneNum", "13900000033");
            Tap("Anchor_Center/UIRegister/btnGetVail");
            Until(() => console.ToString().Contains("verification code for 13900000033"));
            // The verification code is read back from the console output, where the server writes
            // it next to the phone number.
            Type("Anchor_Center/UIRegister/inVailNum", Regex.Match(console.ToString(), "13900000033: (\\d+)").Groups[1].Value);
            Type("Anchor_Center/UIRegister/inPassword", "pw3");
            Tap("Anchor_Center/UIRegister/btnOK");
            CloseBox("账号绑定成功");
            // Binding keeps only the lowercase MD5 digest of the password, never the typed text.
            Assert.Equal(Utilities.MD5Str("pw3").ToLower(), PlayerPrefs.GetString("SYUserPassword"));
            Restart();
            Until(() => UIFormManager.IsActive<UIBroadcast>());
            Tap("Anchor_Center_Up/UIBroadCast/btnClose");
            Until(() => UIFormManager.IsActive<UILobby>());
            // After the restart the phone login lands on the same role id and name the guest had.
            Assert.Equal(guest.roleid, AvatarUtility.GetPlayerID());
            Assert.Equal(guest.name, Singleton<PlayerMain>.Instance.MainRole.rolebaseinfo.name);

            // The bound guest signs in by its phone only; the guest button gives a new role, which
            // can't take the phone that has an account.
            ZSDK.Instance.ZSDKLogout();
            UntilLoginScreen();
            // Putting the bound guest's id back makes the guest button try that guest, which is
            // refused. The second tap below then gets a new role.
            PlayerPrefs.SetString("SYGAMEUserID", guestId);
            Tap("Anchor_Center/UILogin/OnClickGuest");
            CloseBox("该游客已绑定手机号，请使用手机号登录");
            Tap("Anchor_Center/UILogin/OnClickGuest");
            Until(() => UIFormManager.IsActive<UILobby>());
            Assert.NotEqual(guest.roleid, AvatarUtility.GetPlayerID());
            Tap("Anchor_Center/UILobby/btnMe");
            Tap("Anchor_Center/UIMe/btnBindPhone");
            Type("Anchor_Center/UIRegister/inPhoneNum", "13900000033");
            Tap("Anchor_Center/UIRegister/btnGetVail");
            // The phone already has an account, so the new guest's bind stops at the code request.
            CloseBox("该手机号已绑定");

            ZSDK.Instance.ZSDKLogout();
            UntilLoginScreen();
            Tap("Anchor_Center/UILogin/OnClickFacebook");
            Until(() => UIFormManager.IsActive<UILobby>());
            string fb = server.Received.Last(p => p.Name == "Login_Req").GetMessage<Login_Req>().uid;
            Assert.StartsWith("fb", fb);
            // The login type saved here makes the next start sign in to Facebook by itself,
            // without the login screen.
            Assert.Equal(LoginType.LOGIN_ZSDK_FACEBOOK, PlayerPrefs.GetInt("SYisAduoLogin"));
            // The next start signs in to the same Facebook account.
            Restart();
            Until(() => UIFormManager.IsActive<UIBroadcast>());
            Tap("Anchor_Center_Up/UIBroadCast/btnClose");
            Until(() => UIFormManager.IsActive<UILobby>());
            Assert.Equal(fb, server.Received.Last(p => p.Name == "Login_Req").GetMessage<Login_Req>().uid);
        }

        [Fact]
        public void L4_TheCountryPickedIsShownSavedAndReadBackAtTheNextStart()
        {
            // -1 means no area is chosen: the label asks for one and login is refused before any
            // request.
            PlayerPrefs.SetInt("SY_LastChooseCCode", -1);
            UntilLoginScreen();
            Assert.Contains("UILogin/lbArea \"请选择地区\"", Screen());
            Type("Anchor_Center/UILogin/edUserName", "13900000003");
            Type("Anchor_Center/UILogin/edPassword", "x");
            Tap("Anchor_Center/UILogin/OnClickLogin");
            CloseBox("请选择地区");
            Assert.Equal(0, Sent<Login_Req>());

            Tap("Anchor_Center/UILogin/OnClickChooseArea");
            Until(() => Screen().Contains("goPrefab(Clone)[1]/lbName \"中国香港\""));
            // Row [1] of the popup is 中国香港; choosing it saves its code 2 at once, before any
            // login.
            Tap("Anchor_Center_Up/UIPopupListUnity/goPrefab(Clone)[1]/OnClickSelf");
            Until(() => Screen().Contains("UILogin/lbArea \"中国香港 +852\""));
            Assert.Equal(2, PlayerPrefs.GetInt("SY_LastChooseCCode"));

            Restart();
            UntilLoginScreen();
            Assert.Contains("UILogin/lbArea \"中国香港 +852\"", Screen());
        }

        [Fact]
        public void L5_ChoosingEnglishSavesItAndReopensTheLoginLocalized()
        {
            UntilLoginScreen();
            Assert.Contains("UILogin/ul_language \"English\"", Screen());
            Tap("Anchor_Center/UILogin/OnClickChooseLanguage");
            Until(() => Screen().Contains("Language2 \"English\""));
            // The screen dump has one line per object, with the path first, so the first
            // space-separated token of the Language2 line is the path to tap.
            Tap(Screen().Split('\n').First(l => l.Contains("Language2 ")).Split(' ')[0]);

            UntilLoginScreen();
            // Both the live setting and the saved one are 2, so the next start keeps English.
            Assert.Equal(2, LoginMgr.LanguageID);
            Assert.Equal(2, PlayerPrefs.GetInt("SY_LastChooseLanguage"));
            string screen = Screen();
            Assert.Contains("UILogin/ul_language \"简体中文\"", screen);
            // With English chosen, the language button names the other language and the area label
            // shows China +86.
            Assert.Contains("UILogin/lbArea \"China +86\"", screen);
            Assert.Contains("UILogin/ul_Number \"Phone number\"", screen);
            Assert.Contains("UILogin/ul_Login \"Log in\"", screen);
            Tap("Anchor_Center/UILogin/OnClickLogin");
            Until(() => UIFormManager.IsActive<UIMessageBox>());
            Assert.Contains("UIMessageBox/lbTitle \"Tips\"", Screen());
            CloseBox("UIMessageBox/lbContent \"Please enter your account!\"");
            Tap("Anchor_Center/UILogin/OnClickRegister");
            Tap("Anchor_Center/UIRegister/btnOK");
            CloseBox("UIMessageBox/lbContent \"Please enter your phone number\"");
            Assert.Contains("UIRegister/lbTitle \"Sign up\"", Screen());
            Assert.Contains("UIRegister/lbGetVail \"Get code\"", Screen());
            // Texts built in code outside the screens follow the language too: a hand's type name,
            // the game's start tip and a club notice.
            Assert.Equal("Royal Flush", CardUtility.GetPokerType(new System.Collections.Generic.List<int> { 141, 131, 121, 111, 101 }, false).m_strTypeName);
            // The game form is opened hidden only to call TipsNotStart and read its label.
            UIFormManager.OpenForm<UIGame>(bShow: false).TipsNotStart();
            Assert.Contains("lbBtnBegin \"Waiting for the host to start the game\"", Screen());
            // The notice is queued before the Me page opens, and the page shows it in the chosen
            // language.
            MeManager.Instance.AddMineMsg(new ClubNoticeMsg { type = ClubNoticeType.ntc_type_be_removed, club_name = "X" });
            UIFormManager.OpenForm<UIMe>();
            Until(() => Screen().Contains("  You were removed from the club X\""));
        }

        [Fact]
        public void L6_AutoLoginRelogsAfterALostConnectionAndIsLoggedOutByASecondLogin()
        {
            // A device logs in with the same uid and creates a club first. The client's own login
            // is the second Login_Req, and the lobby has a club.
            using (Device d = new Device(server.Port, "m8613900000006"))
                d.Send(new CreateClub_Req { club_name = "Aces", club_city = 101 });
            // With these prefs set before start, the client logs in by itself: no login screen,
            // only the broadcast and then the lobby.
            PlayerPrefs.SetInt("SYisAduoLogin", LoginType.LOGIN_ZSDK);
            PlayerPrefs.SetString("SYUserID", "13900000006");
            PlayerPrefs.SetString("SYUserPassword", "pw");
            Until(() => UIFormManager.IsActive<UIBroadcast>());
            Tap("Anchor_Center_Up/UIBroadCast/btnClose");
            Until(() => UIFormManager.IsActive<UILobby>());
            Assert.Equal(2, Sent<Login_Req>());     // the club's founding device's and mine

            // The old token no longer logs in: 401005, a new token from the SDK, then the login.
            server.DropConnections(true);
            CloseBox("与服务器的连接已断开");
            // Count 4 means the refused relogin plus the relogin with the new token; the wait also
            // needs the relogin flag cleared.
            Until(() => Sent<Login_Req>() == 4 && UIFormManager.IsActive<UILobby>() && !LoginMgr.isReLogin);
            Assert.Contains("getNewToken", UnityPlayer.Player.Activity.Requests.Select(r => r["uri"]));

            using (new Device(server.Port, "m8613900000006"))
                Until(() => UIFormManager.IsActive<UILogin>() && Screen().Contains("401007"));
            Assert.False(Singleton<NetworkManager>.Instance.IsConnected);
            // Another account, with no club, logs in here: the lobby shows no club.
            LoginAs("13900000016");
            // The lobby's club view belongs to the account now logged in, not to the one before.
            Until(() => Screen().Contains("Anchor_Center/UILobby/uiClub_None"));
        }

        [Fact]
        public void L7_RegisterWithAVerificationCodeThenLogInAndLogOut()
        {
            UntilLoginScreen();
            Tap("Anchor_Center/UILogin/OnClickRegister");
            Type("Anchor_Center/UIRegister/inPhoneNum", "13900000007");
            Tap("Anchor_Center/UIRegister/btnGetVail");
            Until(() => console.ToString().Contains("verification code for 13900000007"));
            string code = Regex.Match(console.ToString(), "13900000007: (\\d+)").Groups[1].Value;
            // Types whichever of 000000 and 111111 differs from the real code, so the first try is
            // always wrong.
            Type("Anchor_Center/UIRegister/inVailNum", "000000" == code ? "111111" : "000000");
            Type("Anchor_Center/UIRegister/inPassword", "pw7");
            Tap("Anchor_Center/UIRegister/btnOK");
            CloseBox("短信验证码错误");
            Type("Anchor_Center/UIRegister/inVailNum", code);
            Tap("Anchor_Center/UIRegister/btnOK");
            CloseBox("注册成功");
            // The code is spent: a second register with it is refused.
            Tap("Anchor_Center/UILogin/OnClickRegister");
            Type("Anchor_Center/UIRegister/inPhoneNum", "13900000007");
            Type("Anchor_Center/UIRegister/inVailNum", code);
            Type("Anchor_Center/UIRegister/inPassword", "second");
            Tap("Anchor_Center/UIRegister/btnOK");
            // The same number and code on a second register are refused, so a code registers only
            // once.
            CloseBox("短信验证码错误");
            Tap("Anchor_Center/UIRegister/btnClose");

            Type("Anchor_Center/UILogin/edUserName", "13900000007");
            Type("Anchor_Center/UILogin/edPassword", "wrong");
            Tap("Anchor_Center/UILogin/OnClickLogin");
            // A wrong password is refused, and the client stays on the login screen.
            CloseBox("密码错误");
            LoginAs("13900000007", "pw7");
            // Only the password's digest is kept; logged out by another login, a tap on login with
            // the fields the screen fills in signs in again.
            Assert.Equal(Utilities.MD5Str("pw7").ToLower(), PlayerPrefs.GetString("SYUserPassword"));
            using (new Device(server.Port, "m8613900000007"))
                Until(() => UIFormManager.IsActive<UILogin>() && Screen().Contains("401007"));
            // After the forced logout the screen refills the saved account and digest, so a tap
            // alone signs in again.
            Tap("Anchor_Center/UILogin/OnClickLogin");
            Until(() => UIFormManager.IsActive<UILobby>());

            ZSDK.Instance.ZSDKLogout();
            UntilLoginScreen();
            // A logout through the SDK clears the saved password but leaves the login screen
            // reachable.
            Assert.Equal(string.Empty, PlayerPrefs.GetString("SYUserPassword"));
        }

        [Fact]
        public void L8_PushesAfterLoginReachTheirScreens()
        {
            LoginAs("13900000008");
            // Waits for the heartbeat exchange and the first time sync after login, both triggered
            // by the login and not by a tap.
            Until(() => Sent<HearBeat_Res>() > 0 && Singleton<ServerTime>.Instance.nLastSyncServerTime > 0);
            // The switches the server sends after login turn WeChat pay on.
            Assert.True(ClientSwitchUtility.GetSwitch(ClientSwitchType.CST_WECHAT_PAY));
            Until(() => Screen().Contains("欢迎来到扑克俱乐部"));

            // Eleven seconds of game time is enough to make the client send a CPing_Req.
            PlayerLoop.AdvanceTime(11f);
            Until(() => Sent<CPing_Req>() > 0);

            // A push from the platform activity is shown on screen while logged in.
            UnityPlayer.Player.Activity.PushMessage("今晚八点比赛");
            Until(() => Screen().Contains("今晚八点比赛"));
        }
    }
}
