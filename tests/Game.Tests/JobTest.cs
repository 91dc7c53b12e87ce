using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A job run as the UnityPlayer runs it: the server stand-in and its web tool on free loopback
    /// ports, the scene built, frames stepped, input given by tap and type.
    /// </summary>
    public abstract class JobTest : GameTest
    {
        protected readonly GameServer.Server server = new GameServer.Server();
        protected readonly StringWriter console = new StringWriter();

        protected JobTest()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int webPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            TagDef.WebUrl = "http://127.0.0.1:" + webPort + "/";
            server.Start(0, TagDef.WebUrl);
            TagDef.ServerHost = "127.0.0.1";
            TagDef.ServerPort = server.Port;
            UnityPlayer.Player.BuildScene(console);
        }

        /// <summary>Quits the program and starts it again on the same device.</summary>
        protected void Restart()
        {
            Singleton<NetworkManager>.Instance.Disconnect(false);
            Reset();
            UnityPlayer.Player.BuildScene(console);
        }

        public override void Dispose()
        {
            Singleton<NetworkManager>.Instance.Disconnect(false);
            GameServer.WebTool.Review = 0;
            GameServer.WebTool.Major = null;
            server.Stop();
            base.Dispose();
        }

        /// <summary>Steps frames until the condition holds; fails after the time given.</summary>
        protected static void Until(Func<bool> condition, float seconds = 10f)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!condition())
            {
                if (sw.Elapsed.TotalSeconds > seconds) throw new TimeoutException("condition not met in " + seconds + " s");
                PlayerLoop.Step();
                System.Threading.Thread.Sleep(1);
            }
        }

        /// <summary>
        /// A second player's device, speaking the protocol directly: log in, send requests, read what the server sends.
        /// </summary>
        protected class Device : IDisposable
        {
            readonly TcpClient client;
            readonly NetworkStream stream;
            public readonly System.Collections.Concurrent.ConcurrentQueue<Pack> Received = new System.Collections.Concurrent.ConcurrentQueue<Pack>();
            public int RoleId;

            public Device(int port, string uid)
            {
                client = new TcpClient("127.0.0.1", port);
                stream = client.GetStream();
                new System.Threading.Thread(() =>
                {
                    try
                    {
                        Pack p;
                        while ((p = Pack.ReadFrame(stream)) != null) Received.Enqueue(p);
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
                Send(new GameProtocol.Login_Req { uid = uid, token = "t-" + uid });
                RoleId = Wait<GameProtocol.Login_Res>().roleinfo.roleid;
            }

            public void Send(object message, int roomIdx = -1)
            {
                byte[] frame = Pack.Create(message, roomIdx, 1, string.Empty).ToFrame();
                stream.Write(frame, 0, frame.Length);
            }

            /// <summary>The next message of that type the server sent (earlier others are skipped).</summary>
            public T Wait<T>(float seconds = 5f)
            {
                Stopwatch sw = Stopwatch.StartNew();
                while (sw.Elapsed.TotalSeconds < seconds)
                {
                    Pack p;
                    if (Received.TryDequeue(out p))
                    {
                        if (p.Name == typeof(T).Name) return p.GetMessage<T>();
                    }
                    else System.Threading.Thread.Sleep(5);
                }
                throw new TimeoutException("no " + typeof(T).Name);
            }

            public void Dispose()
            {
                client.Close();
            }
        }

        /// <summary>Waits for the start to reach the login screen's login button.</summary>
        protected void UntilLoginScreen()
        {
            Until(() => UIFormManager.IsActive<UIBroadcast>() || UIFormManager.IsActive<UILogin>() && UIFormManager.GetForm<UILogin>().goLogin.activeInHierarchy);
            if (UIFormManager.IsActive<UIBroadcast>())
            {
                Tap("Anchor_Center_Up/UIBroadCast/btnClose");
                Until(() => UIFormManager.IsActive<UILogin>() && UIFormManager.GetForm<UILogin>().goLogin.activeInHierarchy);
            }
        }

        /// <summary>Logs in from the login screen with that phone number, as a user types it; waits for the lobby.</summary>
        protected void LoginAs(string phone, string password = "secret")
        {
            UntilLoginScreen();
            Type("Anchor_Center/UILogin/edUserName", phone);
            Type("Anchor_Center/UILogin/edPassword", password);
            Tap("Anchor_Center/UILogin/OnClickLogin");
            Until(() => UIFormManager.IsActive<UILobby>());
        }

        protected string Screen()
        {
            return UnityPlayer.Player.Screen();
        }

        protected void Tap(string path)
        {
            UnityPlayer.Player.Tap(path, console);
            Assert.DoesNotContain("no object", console.ToString());
        }

        protected void Type(string path, string text)
        {
            UnityPlayer.Player.Type(path, text, console);
            Assert.DoesNotContain("no input", console.ToString());
        }
    }
}
