// The SeedSwicher tool scene stand-in: the switcher with its variant objects (seeds 0 to 2) under it, set up
// from their marker parameters as the PSD import does.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("SeedSwicher")]
        static void SeedSwicher()
        {
            SeedSwicher switcher = new GameObject("SeedSwicher").AddComponent<SeedSwicher>();
            switcher.InitWithMarkerParams("0,2");
            for (int i = 0; i <= 2; i++)
            {
                Seed seed = new GameObject("seed_" + i).AddComponent<Seed>();
                seed.transform.SetParent(switcher.transform, false);
                seed.InitWithMarkerParams(i.ToString());
            }
        }
    }
}
