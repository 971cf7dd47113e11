// Test helper: the backend stand-in in this process on a free loopback port, over a fresh copy of its data
// files, with the app's ServerURI pointed at it once AppDataConfig is loaded.
using System;
using System.IO;
using CYDAVIK.Core.V1.AppData;

namespace Tests
{
    public static class Backend
    {
        public static Server.Backend Start()
        {
            var backend = new Server.Backend(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"), "server"));
            backend.Start();
            AppData.LoadLocalConfigFile();
            AppData.ServerURI = backend.Uri.ToString().TrimEnd('/');
            return backend;
        }
    }
}
