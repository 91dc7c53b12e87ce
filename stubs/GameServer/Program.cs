// Stand-in for the game server: runs it and its web tool on the addresses of the settings file
// (--review: the web tool puts the client in review mode; --major N: the version code it serves).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            WebTool.Options(args);
            Server server = new Server { Log = Console.Out };
            server.Start(TagDef.ServerPort, TagDef.WebUrl);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
