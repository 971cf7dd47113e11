/*
 * Keeps a singleton, alive across scene loads, that serves inspector-assigned sprites and audio
 * clips by name. Awake records the newest instance as Instance and indexes both lists by asset
 * name. Load takes a slash-separated path, keeps only its last segment and looks that up in the
 * table for the requested type. It returns null for other types or unknown names.
 */
using System.Collections.Generic;
using UnityEngine;

public class VideoContentAssetManager : MonoBehaviour
{
    public List<Sprite> sprites;
    public List<AudioClip> audioClips;

    private Dictionary<string, Sprite> spritesDictionary;
    private Dictionary<string, AudioClip> audioClipsDictionary;
    
    private static VideoContentAssetManager m_instance = null;

    public static VideoContentAssetManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
        BuildDictionaries();
        
        DontDestroyOnLoad(this.gameObject);
    }

	// Indexes the sprites and clips by name, once, as the instance is set
	void BuildDictionaries ()
    {
        spritesDictionary = new Dictionary<string, Sprite>();

        foreach (Sprite s in sprites)
        {
            // Indexer assignment, so a duplicate name keeps the later entry instead of throwing.
            spritesDictionary[s.name] = s;
        }

        audioClipsDictionary = new Dictionary<string, AudioClip>();

        foreach (AudioClip clip in audioClips)
        {
            audioClipsDictionary[clip.name] = clip;
        }
	}

    public T Load<T>(string path) where T : Object
    {
        string[] split = path.Split(new char[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
        // E.g. "Videos/Thumbs/abc" looks up "abc"; empty segments are dropped, so a trailing slash
        // is ignored.
        string assetName = split[split.Length - 1];

        if (typeof(T) == typeof(Sprite) && spritesDictionary.ContainsKey(assetName))
        {
            return spritesDictionary[assetName] as T;
        }
        else if (typeof(T) == typeof(AudioClip) && audioClipsDictionary.ContainsKey(assetName))
        {
            return audioClipsDictionary[assetName] as T;
        }

        return null;
    }
}
