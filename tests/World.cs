// Shared test setup: one world per process, reset between tests, PlayerPrefs in a temporary folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class WorldTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected WorldTest()
        {
            Directory.CreateDirectory(DataPath);
            Application.persistentDataPath = DataPath;
            World.Reset();
        }

        public virtual void Dispose()
        {
            World.Reset();
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }

        /// <summary>The host's start for one game ("car", "demo" or "iap"), run until Splash has loaded the next scene.</summary>
        protected static void Boot(string game = "car")
        {
            Example.Host.Start(game);
            World.Run(1f);
        }

        /// <summary>True when some log line contains the text.</summary>
        protected static bool Logged(string text) { return World.Logs.Exists(l => l.Contains(text)); }
    }
}
