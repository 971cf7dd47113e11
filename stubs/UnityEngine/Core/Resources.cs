// Stand-in for the Unity engine (not Unity's code): Resources (files under src/Resources by name with any
// extension, and the host's prefab stand-ins), TextAsset, and SceneManager with host-built scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityStandIn;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets by path, from the host's prefabs or else from a file under Resources in
    /// Application.dataPath with that name and any extension, picked and built by the asked type,
    /// and cached per file and type until the host resets. Scene loads wait in a queue that the
    /// host runs at the frame's end; a held-back async load stops the queue, and a single load
    /// clears the old scene first.
    /// </summary>
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }
        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;
        public Object asset { get { return m_asset; } }
    }

    public static class Resources
    {
        static readonly string[] s_imageExt = { ".png", ".jpg", ".jpeg", ".tga", ".psd" };
        static readonly string[] s_audioExt = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        static Resources() { Host.OnReset(() => s_cache.Clear()); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/').Trim('/');
            GameObject prefab = Host.Prefab(path);
            if (prefab != null)
            {
                if (type.IsInstanceOfType(prefab)) return prefab;
                if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
                return null;
            }
            string file = FindFile(path, type);
            if (file == null) return null;
            string key = file + "|" + type.FullName;
            Object cached;
            if (s_cache.TryGetValue(key, out cached) && cached) return cached;
            Object asset = LoadFile(file, type);
            if (asset != null)
            {
                asset.name = Path.GetFileNameWithoutExtension(file);
                s_cache[key] = asset;
            }
            return asset;
        }

        static string FindFile(string path, Type type)
        {
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            var files = Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")).ToList();
            if (files.Count == 0 && Directory.Exists(Path.Combine(dir, name)) == false)
                files = Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)).ToList();
            if (type == typeof(TextAsset)) return files.FirstOrDefault(f => !IsImage(f) && !IsAudio(f));
            if (type == typeof(AudioClip)) return files.FirstOrDefault(IsAudio);
            if (type == typeof(Texture2D) || type == typeof(Sprite) || type == typeof(Texture)) return files.FirstOrDefault(IsImage);
            return files.FirstOrDefault();
        }

        static bool IsImage(string f) { return s_imageExt.Contains(Path.GetExtension(f).ToLowerInvariant()); }
        static bool IsAudio(string f) { return s_audioExt.Contains(Path.GetExtension(f).ToLowerInvariant()); }

        internal static Object LoadFile(string file, Type type)
        {
            if (type == typeof(Audio.AudioMixer)) return Audio.AudioMixer.FromText(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
            if (IsAudio(file)) return type.IsAssignableFrom(typeof(AudioClip)) ? AudioClip.FromFile(file) : null;
            if (IsImage(file))
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(File.ReadAllBytes(file));
                tex.name = Path.GetFileNameWithoutExtension(file);
                if (type == typeof(Sprite))
                    return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                return type.IsInstanceOfType(tex) ? tex : null;
            }
            TextAsset text = new TextAsset(File.ReadAllBytes(file));
            return type.IsInstanceOfType(text) ? text : null;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest { m_asset = Load(path, type) };
            // The load runs at once, so the request is already complete when returned; in Unity
            // such a request finishes on a later frame.
            r.Complete();
            return r;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded in this stub and the operation is complete at once, whereas
            // Unity frees assets that nothing references.
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        public static Object GetBuiltinResource(Type type, string path)
        {
            // Makes a fresh empty instance of the type, named after the path, where Unity returns
            // its own built-in asset of that name.
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = Path.GetFileNameWithoutExtension(path);
            return o;
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var list = new List<Object>();
            // Only GameObjects known to the host and their components are searched, inactive ones
            // included; Unity's version also returns loaded assets such as textures.
            foreach (GameObject go in Host.AllObjects().Where(g => !g.m_destroyed))
            {
                if (type.IsInstanceOfType(go)) list.Add(go);
                else list.AddRange(go.m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)));
            }
            return list.ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string m_name;
        public string name { get { return m_name; } }
        public int buildIndex { get { return Host.SceneIndex(m_name); } }
        public override string ToString() { return m_name; }
    }

    public static class SceneManager
    {
        static Scene s_active;
        static readonly List<KeyValuePair<string, LoadSceneMode>> s_pending = new List<KeyValuePair<string, LoadSceneMode>>();
        static readonly List<AsyncOperation> s_pendingOps = new List<AsyncOperation>();

        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void ResetScenes()
        {
            s_active = new Scene();
            s_pending.Clear(); s_pendingOps.Clear();
            sceneLoaded = null;
        }

        public static Scene GetActiveScene() { return s_active; }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex)); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        /// <summary>As in Unity, the scene loads at the end of this frame, not at once.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!CanLoad(sceneName)) return;
            s_pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
            s_pendingOps.Add(null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!CanLoad(sceneName)) return null;
            AsyncOperation op = new AsyncOperation();
            s_pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
            s_pendingOps.Add(op);
            return op;
        }

        static string NameOf(int index) { return index >= 0 && index < Host.SceneNames.Count ? Host.SceneNames[index] : "#" + index; }

        static bool CanLoad(string name)
        {
            if (Host.HasScene(name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        /// <summary>Host side: loads the scenes asked for during the frame (at the frame's end).</summary>
        internal static void ProcessPending()
        {
            while (s_pending.Count > 0)
            {
                var next = s_pending[0];
                AsyncOperation op = s_pendingOps[0];
                if (op != null && !op.allowSceneActivation) return;
                s_pending.RemoveAt(0); s_pendingOps.RemoveAt(0);
                LoadNow(next.Key, next.Value);
                if (op != null) op.Complete();
            }
        }

        /// <summary>Host side: unloads the current scene (unless additive) and builds the named one now.</summary>
        public static void LoadNow(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                Host.UnloadSceneObjects();
                s_active = new Scene { m_name = name };
            }
            Host.BuildSceneByName(name);
            Scene loaded = new Scene { m_name = name };
            if (sceneLoaded != null) sceneLoaded(loaded, mode);
            if (mode == LoadSceneMode.Single) Host.Broadcast("OnLevelWasLoaded", loaded.buildIndex, true);
        }
    }
}
