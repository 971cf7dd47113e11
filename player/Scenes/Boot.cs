// The app's boot scene stand-in: the objects the start finds (filled in as their classes come into the build).
using CYDAVIK.Core.Synapse.V1;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        [Scene(Program.BootScene)]
        static void AppInit()
        {
            Build.Add<Transmitter>("PersistentManager");
        }
    }
}
