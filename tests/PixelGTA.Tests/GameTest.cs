// Shared set-up for the tests: a fresh engine, its own PlayerPrefs folder, the start's scenes, and
// the start's typed commands with what they print.
using System;
using System.IO;
using System.Linq;
using PixelGTA.Game;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PixelGTA.Tests
{
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "pixelgta-test-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Host.Reset();
            Host.SetPersistentDataPath(DataPath);
            Scenes.Register();
        }

        public void Dispose()
        {
            Host.Reset();
            if (Directory.Exists(DataPath))
            {
                Directory.Delete(DataPath, true);
            }
        }

        /// <summary>
        /// Plays the typed commands as the start does and returns what the game printed.
        /// </summary>
        protected static string Play(params string[] commands)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                foreach (var command in commands)
                {
                    Program.Command(command);
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        protected static GameObject Find(string name)
        {
            return Host.FindAll(name).First();
        }

        protected static T Find<T>(string name) where T : Component
        {
            return Find(name).GetComponent<T>();
        }
    }
}
