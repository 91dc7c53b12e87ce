// Stand-in for the game's web tool: the version JSON (major equal to the client's version code),
// the review JSON (review 0) and a notice, over HTTP on 127.0.0.1.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class WebTool
    {
        readonly HttpListener listener = new HttpListener();

        /// <summary>The review switch the review JSON gives: 1 puts the client in review mode.</summary>
        public static int Review = 0;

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
                ctx.Response.StatusCode = body == null ? 404 : 200;
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        static string Answer(string path)
        {
            if (path.EndsWith("/version")) return "[{\"major\":" + TagDef.BundleVersionCode + ",\"download\":\"\"}]";
            if (path.EndsWith("/review")) return "[{\"review\":" + Review + ",\"multilang\":1}]";
            if (path.EndsWith("/notice")) return "[{\"title\":\"公告\",\"content\":\"欢迎来到扑克俱乐部，祝您游戏愉快！\"}]";
            if (path.Contains("/record/")) return "{\"code\":0}";
            return null;
        }
    }
}
