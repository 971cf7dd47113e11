// Test helper: starts the engine as the Player does (fresh persistent data, the Player's scene and
// prefab stand-ins) and gives the frame loop to the tests. Tests share the engine's static state, so
// they run one at a time.
using System;
using System.IO;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class Engine
    {
        /// <summary>Resets the engine with an empty persistent data folder and loads the scene (the boot
        /// scene by default); returns the data folder.</summary>
        public static string Start(string scene = Player.Program.BootScene, int width = 1024, int height = 768, float dpi = 132f)
        {
            string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Host.Echo = false;
            Player.Program.Boot(scene, data, width, height, dpi);
            return data;
        }

        /// <summary>Only the engine, no scene: for tests that build their objects themselves.</summary>
        public static void Empty()
        {
            string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Host.Echo = false;
            Host.Reset(Player.Program.SourceDir(), data);
            UnityEngine.Screen.SetHostScreen(1024, 768, 132f);
        }
    }
}
