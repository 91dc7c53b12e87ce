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

        public override void Dispose()
        {
            Singleton<NetworkManager>.Instance.Disconnect(false);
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
