using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts each game test on a fresh engine, an empty save folder and the host's scenes.
    /// </summary>
    [Collection("Engine")]
    public abstract class GameTest : IDisposable
    {
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            EngineHost.Reset();
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            Host.Scenes.RegisterAll();
        }

        public void Dispose()
        {
            EngineHost.Reset();
            Directory.Delete(dataPath, true);
        }
    }
}
