// Stand-in for the Android activity that holds the platform SDK: ZSDK calls ZSDKPlatformRequest
// with a JSON request, and the answer comes back as Java's UnitySendMessage to ZSDK's
// ZSDKPlatformCallBack in the next frame. Sign-in of any phone number (uid from the number, a new
// token), guest sign-in (a new id each; a guest bound to a phone signs in by the phone), Facebook
// sign-in (one id a device, kept), verification codes (printed to the console, spent by the call
// they confirm; a phone that has an account is not bound or registered again), share (accepted).
// Pay always answers unpaid; only a test's own call may set it to paid. The accounts (passwords,
// the guest account a phone was bound to, the Facebook id) are kept in the data folder's
// sdk-accounts.json, as the SDK's server keeps them between starts.
using System;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

namespace UnityPlayer
{
    public class Activity
    {
        readonly Dictionary<string, string> passwords = new Dictionary<string, string>();
        readonly Dictionary<string, string> bound = new Dictionary<string, string>();  // phone -> the guest's uid
        readonly Dictionary<string, string> codes = new Dictionary<string, string>();
        readonly System.Random random = new System.Random();
        readonly TextWriter console;
        string signedIn;    // uid of the account signed in now
        string facebook;    // this device's Facebook id, made at its first Facebook sign-in

        /// <summary>Whether an order is paid; false unless a test sets it.</summary>
        public bool PayAnswersPaid;

        /// <summary>Every request ZSDK made, in order.</summary>
        public readonly List<Dictionary<string, object>> Requests = new List<Dictionary<string, object>>();

        public Activity(TextWriter console)
        {
            this.console = console;
            if (!File.Exists(AccountsFile)) return;
            Dictionary<string, object> saved = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(AccountsFile));
            foreach (KeyValuePair<string, object> p in (Dictionary<string, object>)saved["passwords"]) passwords[p.Key] = p.Value.ToString();
            foreach (KeyValuePair<string, object> p in (Dictionary<string, object>)saved["bound"]) bound[p.Key] = p.Value.ToString();
            facebook = saved.ContainsKey("facebook") ? saved["facebook"].ToString() : null;
        }

        static string AccountsFile
        {
            get { return Path.Combine(Application.persistentDataPath, "sdk-accounts.json"); }
        }

        void Save()
        {
            Dictionary<string, object> saved = new Dictionary<string, object> { { "passwords", passwords }, { "bound", bound } };
            if (facebook != null) saved["facebook"] = facebook;
            File.WriteAllText(AccountsFile, Json.Serialize(saved));
        }

        /// <summary>Makes this the activity that the game's AndroidJavaClass finds.</summary>
        public void Register()
        {
            AndroidJavaClass.RegisterStatic("com.unity3d.player.UnityPlayer", "currentActivity", this);
        }

        public string ZSDKPlatformRequest(string json)
        {
            Dictionary<string, object> req = (Dictionary<string, object>)Json.Deserialize(json);
            Requests.Add(req);
            string uri = Str(req, "uri");
            Dictionary<string, object> res = Answer(uri, req);
            if (res != null)
                AndroidJavaClass.UnitySendMessage("ZSDK", "ZSDKPlatformCallBack", Json.Serialize(res));
            return Json.Serialize(new Dictionary<string, object> { { SDKConstValue.z_rs, SDKConstValue.z_succ } });
        }

        /// <summary>The platform's push: a text ZSDK shows as a notice.</summary>
        public void PushMessage(string text)
        {
            Dictionary<string, object> res = new Dictionary<string, object> { { "uri", "sShowNotMessage" }, { "msg", text } };
            AndroidJavaClass.UnitySendMessage("ZSDK", "ZSDKPlatformCallBack", Json.Serialize(res));
        }

        static string Str(Dictionary<string, object> req, string key)
        {
            object v;
            return req.TryGetValue(key, out v) && v != null ? v.ToString() : string.Empty;
        }

        // The answer to a callback: its result, and the one more field some callbacks read
        Dictionary<string, object> Reply(string callback, string rs, string key = null, string value = null)
        {
            Dictionary<string, object> res = new Dictionary<string, object> { { "uri", callback }, { SDKConstValue.z_rs, rs } };
            if (key != null) res[key] = value;
            return res;
        }

        Dictionary<string, object> Login(string type, string uid)
        {
            Dictionary<string, object> res = Reply("sLoginCall", SDKConstValue.z_succ);
            res["type"] = type;
            res["uid"] = signedIn = uid;
            res["token"] = Guid.NewGuid().ToString("N");
            return res;
        }

        // An id that no earlier sign-in had, on any device: the SDK's server makes it, not the device.
        static string NewId(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        bool CodeMatches(Dictionary<string, object> req)
        {
            string code;
            return codes.TryGetValue(Str(req, "mobileNum"), out code) && code == Str(req, "vnum");
        }

        Dictionary<string, object> Answer(string uri, Dictionary<string, object> req)
        {
            string phone = Str(req, "mobileNum");
            switch (uri)
            {
                case "sInit":
                    return Reply("sInitCall", SDKConstValue.z_succ);
                case "sLogin":
                    {
                        string pass;
                        if (passwords.TryGetValue(phone, out pass) && pass != Str(req, "mima"))
                            return Reply("sLoginCall", SDKConstValue.z_login_with_error_pwd, "type", "login");
                        string guest;
                        return Login("login", bound.TryGetValue(phone, out guest) ? guest : "m" + Str(req, "code").TrimStart('+') + phone);
                    }
                case "visitorLogin":
                    if (bound.ContainsValue(phone))
                        return Reply("sLoginCall", SDKConstValue.z_visitor_bind_by_other, "type", "vlogin");
                    return Login("vlogin", phone.Length > 0 ? phone : NewId("guest"));
                case "sFacebookLogin":
                    if (facebook == null)
                    {
                        facebook = NewId("fb");
                        Save();
                    }
                    return Login("facebook_login", facebook);
                case "getNewToken":
                    return Reply("sGetNewTokenCall", SDKConstValue.z_succ, "token", Guid.NewGuid().ToString("N"));
                case "sGetVaildNum":
                case "sGetExitClubVaildNum":
                    {
                        // A phone that has an account can't be bound or registered again.
                        string itype = Str(req, "itype");
                        if ((itype == "bindmobile" || itype == "register") && passwords.ContainsKey(phone))
                            return Reply(uri + "Call", SDKConstValue.z_mobile_use_error, "itype", itype);
                        string code = random.Next(100000, 1000000).ToString();
                        codes[phone] = code;
                        console.WriteLine("verification code for " + phone + ": " + code);
                        return Reply(uri + "Call", SDKConstValue.z_succ);
                    }
                case "sVaildNum":
                    return Reply("sVaildNumCall", CodeMatches(req) ? SDKConstValue.z_succ : SDKConstValue.z_error_vaildnum, "itype", Str(req, "type"));
                case "sRregisterByMobileNums":
                case "sUpdateMima":
                case "sVisAccount":
                    if (!CodeMatches(req))
                        return Reply(uri + "Call", SDKConstValue.z_error_vaildnum);
                    if (uri == "sVisAccount" && passwords.ContainsKey(phone))
                        return Reply(uri + "Call", SDKConstValue.z_bind_by_other);
                    passwords[phone] = Str(req, "password");
                    if (uri == "sVisAccount") bound[phone] = signedIn;
                    codes.Remove(phone);
                    Save();
                    // ZSDK's register callback reads z_login_info_faild as registered.
                    return Reply(uri + "Call", uri == "sRregisterByMobileNums" ? SDKConstValue.z_login_info_faild : SDKConstValue.z_succ);
                case "sExitClubVaildNums":
                    {
                        bool matches = CodeMatches(req);
                        if (matches) codes.Remove(phone);
                        return Reply("sExitClubVaildNumsCall", matches ? SDKConstValue.z_succ : SDKConstValue.z_error_vaildnum, "exit_code", "1");
                    }
                case "sExitClubVaildNumsByOther":
                    return Reply("sGetExitClubVaildNumByOtherCall", SDKConstValue.z_succ, "exit_code", "1");
                case "sLogout":
                    return Reply("sLogoutCall", SDKConstValue.z_succ);
                case "sPay":
                    // 0: the order is paid; -2: it is still waiting to be paid (ZSDK.sPayCall shows
                    // "请等待上笔订单处理完成！").
                    return Reply("sPayCall", PayAnswersPaid ? "0" : "-2");
                default:
                    console.WriteLine("sdk: " + uri + " accepted");
                    return null;
            }
        }
    }
}
