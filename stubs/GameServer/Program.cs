// Stand-in for the game server: runs it and its web tool on the addresses of the settings file.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Server server = new Server { Log = Console.Out };
            server.Start(TagDef.ServerPort, TagDef.WebUrl);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
