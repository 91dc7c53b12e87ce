// Stand-in for the game's web tool: the version JSON (major equal to the client's version code,
// or the one --major gives), the review JSON (review 0, or 1 with --review), a notice, and the hands each player bookmarked in the review (kept
// by record/.../save, dropped by record/.../cancel, listed by record/list/PLAYER), over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class WebTool
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, List<string>> bookmarks = new Dictionary<string, List<string>>();

        /// <summary>The review switch the review JSON gives: 1 puts the client in review mode.</summary>
        public static int Review = 0;

        /// <summary>The version code the version JSON gives as major; null gives the client's own.</summary>
        public static string Major = null;

        /// <summary>Reads the runner's switches: --review (review mode) and --major N (the version served).</summary>
        public static void Options(string[] args)
        {
            if (Array.IndexOf(args, "--review") >= 0) Review = 1;
            int major = Array.IndexOf(args, "--major");
            if (major >= 0 && major + 1 < args.Length) Major = args[major + 1];
        }

        public WebTool(string baseUrl)
        {
            listener.Prefixes.Add(baseUrl);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body = Answer(ctx.Request.Url.AbsolutePath);
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
                try
                {
                    ctx.Response.StatusCode = body == null ? 404 : 200;
                    ctx.Response.ContentType = "application/json; charset=utf-8";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
                catch (Exception)
                {
                    // the tool was stopped, or the client went, while answering
                }
            }
        }

        string Answer(string path)
        {
            if (path.EndsWith("/version")) return "[{\"major\":" + (Major ?? TagDef.BundleVersionCode) + ",\"download\":\"\"}]";
            if (path.EndsWith("/review")) return "[{\"review\":" + Review + ",\"multilang\":1}]";
            if (path.EndsWith("/notice")) return "[{\"title\":\"公告\",\"content\":\"欢迎来到扑克俱乐部，祝您游戏愉快！\"}]";
            if (path.Contains("/record/")) return Record(path.Substring(path.IndexOf("/record/") + "/record/".Length));
            return null;
        }

        // game/save|cancel/TIME/GAME/HAND/PLAYER[/CLUB], match/save|cancel/TIME/GAME/TABLE/HAND/PLAYER[/CLUB], list/PLAYER
        string Record(string path)
        {
            string[] p = Array.ConvertAll(path.Split('/'), Uri.UnescapeDataString);
            lock (bookmarks)
            {
                if (p[0] == "list" && p.Length == 2)
                {
                    List<string> list;
                    return bookmarks.TryGetValue(p[1], out list) && list.Count > 0 ? string.Join("\n", list) : "暂无收藏的牌局";
                }
                bool match = p[0] == "match";
                int player = match ? 6 : 5;
                if (!(match || p[0] == "game") || p.Length < player + 1 || !(p[1] == "save" || p[1] == "cancel")) return null;
                long time;
                long.TryParse(p[2], out time);
                string hand = DateTimeOffset.FromUnixTimeSeconds(time).ToLocalTime().ToString("MM-dd HH:mm")
                    + "  牌局 " + p[3] + (match ? " 桌 " + p[4] : string.Empty) + " 第 " + p[player - 1] + " 手"
                    + (p.Length > player + 1 ? "  " + p[player + 1] : string.Empty);
                List<string> hands;
                if (!bookmarks.TryGetValue(p[player], out hands)) bookmarks[p[player]] = hands = new List<string>();
                hands.Remove(hand);
                if (p[1] == "save") hands.Add(hand);
                return "{\"code\":0}";
            }
        }
    }
}
