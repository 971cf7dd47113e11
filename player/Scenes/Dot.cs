// The "Dot" prefab stand-in (Resources.Load("Dot") in Input.Dot.Create): a dot with its number label.
using CYDAVIK.Core.V1.Input;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        [Prefab("Dot")]
        static GameObject DotPrefab()
        {
            return Build.Add<Dot>("Dot").gameObject;
        }
    }
}
