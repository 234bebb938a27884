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

        /// <summary>
        /// What the action prints to standard output.
        /// </summary>
        internal static string Output(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        public void Dispose()
        {
            EngineHost.Reset();
            Directory.Delete(dataPath, true);
        }
    }
}
