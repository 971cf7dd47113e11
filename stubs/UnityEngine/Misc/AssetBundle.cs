// Stand-in for Unity's AssetBundle, AssetBundleRequest and Caching (not Unity's code): a bundle
// is a plain zip archive whose entries are its assets by name with their extension: text -> TextAsset,
// png/jpg -> Texture2D or Sprite, wav/mp3 -> AudioClip, and "<name>.prefab" holding the name of a prefab the host
// registered (Host.RegisterPrefab) -> that prefab. Loads finish at once; a bundle WWW downloads is named after
// its file, as a built bundle is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public class AssetBundleRequest : AsyncOperation
    {
        internal Object[] m_assets = new Object[0];
        public Object asset { get { return m_assets.FirstOrDefault(); } }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }

    public class AssetBundle : Object
    {
        static readonly string[] s_images = { ".png", ".jpg", ".jpeg" };
        static readonly string[] s_audio = { ".wav", ".mp3" };
        readonly List<KeyValuePair<string, byte[]>> m_entries = new List<KeyValuePair<string, byte[]>>();
        readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();

        AssetBundle() { name = ""; }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            AssetBundle bundle = new AssetBundle();
            try
            {
                using (var zip = Ionic.Zip.ZipFile.Read(new MemoryStream(binary)))
                    foreach (Ionic.Zip.ZipEntry e in zip.Where(e => !e.IsDirectory))
                    {
                        var ms = new MemoryStream();
                        e.Extract(ms);
                        bundle.m_entries.Add(new KeyValuePair<string, byte[]>(e.FileName, ms.ToArray()));
                    }
            }
            catch (Exception) { Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'."); return null; }
            return bundle;
        }

        // An asset is named by its entry path, its file name, or its file name without the extension.
        string Find(string name)
        {
            foreach (var e in m_entries)
            {
                string file = Path.GetFileName(e.Key);
                if (string.Equals(e.Key, name, StringComparison.OrdinalIgnoreCase) || string.Equals(file, name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)) return e.Key;
            }
            return null;
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public Object LoadAsset(string name, Type type) { string key = Find(name); return key == null ? null : Load(key, type); }

        public AssetBundleRequest LoadAssetAsync<T>(string name) { return LoadAssetAsync(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return Request(new[] { LoadAsset(name, type) }); }

        public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }
        public T[] LoadAllAssets<T>() where T : Object { return LoadAllAssets(typeof(T)).Cast<T>().ToArray(); }
        public Object[] LoadAllAssets(Type type) { return m_entries.Select(e => Load(e.Key, type)).Where(o => o != null).ToArray(); }

        static AssetBundleRequest Request(Object[] assets)
        {
            var r = new AssetBundleRequest { m_assets = assets.Where(a => a != null).ToArray() };
            r.Complete();
            return r;
        }

        Object Load(string key, Type type)
        {
            string cacheKey = key + "|" + type.FullName;
            Object o;
            if (m_loaded.TryGetValue(cacheKey, out o) && o) return o;
            o = Decode(key, m_entries.First(e => e.Key == key).Value, type);
            if (o == null) return null;
            if (!(o is GameObject) && !(o is Component)) o.name = Path.GetFileNameWithoutExtension(key);
            return m_loaded[cacheKey] = o;
        }

        static Object Decode(string key, byte[] data, Type type)
        {
            string ext = Path.GetExtension(key).ToLowerInvariant();
            if (ext == ".prefab")
            {
                string prefabName = new TextAsset(data).text.Trim();
                GameObject go = Host.Prefab(prefabName);
                if (go == null) { Debug.LogError("The prefab '" + prefabName + "' of bundle entry " + key + " is not registered."); return null; }
                if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return type.IsInstanceOfType(go) ? go : null;
            }
            if (s_images.Contains(ext))
            {
                if (type != typeof(Sprite) && !type.IsAssignableFrom(typeof(Texture2D))) return null;
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(data);
                tex.name = Path.GetFileNameWithoutExtension(key);
                return type == typeof(Sprite) ? (Object)Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
            }
            if (s_audio.Contains(ext)) return type.IsAssignableFrom(typeof(AudioClip)) ? AudioClip.FromBytes(Path.GetFileNameWithoutExtension(key), data) : null;
            return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(data) : null;
        }

        /// <summary>The bundle is gone afterwards; with true the assets loaded from it are destroyed too (not the
        /// prefabs: they are the host's, shared with Resources).</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object o in m_loaded.Values.Where(o => o && !(o is GameObject) && !(o is Component))) Destroy(o);
            m_loaded.Clear();
            m_destroyed = true;
        }
    }
}
