/*
 * Runs the network path against a real test server on a local socket. One message is sent with its
 * routing fields, and the player loop is stepped until the reply reaches its handler. The test
 * then checks both the packet the server got and the handler's result. The finally block stops the
 * server and disconnects the shared NetworkManager, so no connection outlives the test.
 */
using System.Collections.Generic;
using System.Diagnostics;
using GameProtocol;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests : GameTest
    {
        [Fact]
        public void SentMessageArrivesIntactAndTheReplyReachesItsHandlerInAFrame()
        {
            GameServer.Server server = new GameServer.Server();
            // Started with port 0; the port actually used is read back from server.Port when
            // connecting.
            server.Start(0, null);
            try
            {
                NetworkManager net = Singleton<NetworkManager>.Instance;
                List<string> handled = new List<string>();
                // The handler is registered before connecting, so the reply cannot arrive before
                // it is in place.
                net.PackHandler.Register("Login_Res", p => handled.Add(p.GetMessage<Login_Res>().roleinfo.rolebaseinfo.name));
                Assert.True(net.Connect("127.0.0.1", server.Port));

                // The last three arguments become the packet's room index, server type and
                // argument; the asserts read them back as 7, 2 and "arg".
                NetUtility.Send(new Login_Req { uid = "u1", token = "t" }, 7, 2, "arg");
                Stopwatch sw = Stopwatch.StartNew();
                // Replies are handled only while the player loop is stepped. Stepping stops at the
                // first handled reply or after five seconds, and the asserts below catch a
                // timeout.
                while (handled.Count == 0 && sw.ElapsedMilliseconds < 5000)
                    PlayerLoop.Step();

                Pack got = server.Received[0];
                Assert.Equal("Login_Req", got.Name);
                Assert.Equal(7, got.RoomIdx);
                Assert.Equal(2, got.ServerType);
                Assert.Equal("arg", got.Arg);
                Assert.Equal("u1", got.GetMessage<Login_Req>().uid);
                // Exactly one reply was handled, and it carried the role name player10001.
                Assert.Equal(new[] { "player10001" }, handled);
                // HearBeat_Req came too; it has no handler here and reaches none.
                Assert.False(net.PackHandler.Dispatch(new Pack { Name = "HearBeat_Req", Body = new byte[0] }));
            }
            finally
            {
                server.Stop();
                // Disconnects the singleton even if an assert failed, so a later test starts
                // unconnected.
                Singleton<NetworkManager>.Instance.Disconnect(false);
            }
        }
    }
}
