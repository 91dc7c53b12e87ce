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
            Reset();
        }

        protected static void Reset()
        {
            Singleton.ReleaseAll();
            // ClubManager keeps its own static Instance, which the singletons' release does not reach.
            typeof(ClubManager).GetProperty("Instance").SetValue(null, null);
            LoginMgr.iTempInvitationCode = -1;
            LoginMgr.isReLogin = false;
            UILogin.bCloseedShowBroadCast = false;
            // What the club screens chose is static, as in the game: a fresh start has nothing chosen.
            ClubUtility.SelectClubID = 0;
            ClubUtility.SelectRoleID = 0;
            ClubUtility.SelectClubRoleInfo = null;
            ClubUtility.SelectSearchClub = null;
            PlayerLoop.Reset();
        }

        public virtual void Dispose()
        {
            Reset();
            try { Directory.Delete(dataPath, true); } catch (IOException) { }
        }

        protected static void Frames(int n)
        {
            for (int i = 0; i < n; i++) PlayerLoop.Step();
        }
    }
}
