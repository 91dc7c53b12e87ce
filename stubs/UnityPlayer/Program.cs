// Stand-in for the Unity player's start: runs frames about 30 times a second and reads commands
// from standard input (show, tap PATH, type PATH TEXT, open TYPE, invite CODE, rotate, wait SECONDS, quit). The game server stand-in runs beside it unless
// --no-server is given; --review and --major N are the web tool's switches (stubs/GameServer).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace UnityPlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameServer.WebTool.Options(args);
            if (Array.IndexOf(args, "--no-server") < 0)
                new GameServer.Server().Start(TagDef.ServerPort, TagDef.WebUrl);
            Player.BuildScene(Console.Out);
            BlockingCollection<string> commands = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Add(line);
                commands.Add("quit");
            });
            reader.IsBackground = true;
            reader.Start();

            Stopwatch clock = Stopwatch.StartNew();
            double waitUntil = 0;
            while (!Application.isQuitRequested)
            {
                double frameStart = clock.Elapsed.TotalSeconds;
                string command;
                if (frameStart >= waitUntil && commands.TryTake(out command))
                {
                    float wait;
                    if (!Player.Execute(command, Console.Out, out wait)) break;
                    waitUntil = clock.Elapsed.TotalSeconds + wait;
                }
                PlayerLoop.Step();
                int sleep = (int)((frameStart + 1.0 / 30 - clock.Elapsed.TotalSeconds) * 1000);
                if (sleep > 0) Thread.Sleep(sleep);
            }
            return 0;
        }
    }
}
