// The scene and prefab stand-ins: each method marked [Scene] or [Prefab] builds only what the code needs
// in place of a Unity scene or prefab file (controllers, the objects their serialized fields point at,
// the named objects the code finds, animation events, blank placeholder art). No layout, no art.
using System;
using System.Reflection;
using UnityEngine;
using UnityStandIn;

namespace Player
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SceneAttribute : Attribute
    {
        public readonly string Name;
        /// <summary>A scene the app reaches only past the sign-in and subscription check.</summary>
        public bool BehindCheck { get; set; }
        public SceneAttribute(string name) { Name = name; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PrefabAttribute : Attribute
    {
        public readonly string Path;
        public PrefabAttribute(string path) { Path = path; }
    }

    public static partial class Scenes
    {
        /// <summary>Registers every [Scene] and [Prefab] builder of this program with the engine.</summary>
        public static void RegisterAll()
        {
            foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                MethodInfo method = m;
                SceneAttribute scene = method.GetCustomAttribute<SceneAttribute>();
                if (scene != null) Host.RegisterScene(scene.Name, () => method.Invoke(null, null));
                PrefabAttribute prefab = method.GetCustomAttribute<PrefabAttribute>();
                if (prefab != null) Host.RegisterPrefab(prefab.Path, () => (GameObject)method.Invoke(null, null));
            }
        }

        /// <summary>Whether the scene is one behind the sign-in and subscription check, which the Player never starts in.</summary>
        public static bool IsBehindCheck(string name)
        {
            foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                SceneAttribute scene = m.GetCustomAttribute<SceneAttribute>();
                if (scene != null && scene.Name == name) return scene.BehindCheck;
            }
            return false;
        }
    }
}
