using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a fresh scene, no singletons and its own data folder, as a new run of the program.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string dataPath;

        protected GameTest()
        {
            dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataPath);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
            Singleton.ReleaseAll();
            PlayerLoop.Reset();
        }

        public virtual void Dispose()
        {
            Singleton.ReleaseAll();
            PlayerLoop.Reset();
            try { Directory.Delete(dataPath, true); } catch (IOException) { }
        }

        protected static void Frames(int n)
        {
            for (int i = 0; i < n; i++) PlayerLoop.Step();
        }
    }
}
