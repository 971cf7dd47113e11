// Stand-in for Unity's AudioMixer and AudioMixerGroup (not Unity's code): a mixer is its groups and its exposed
// parameters, read from a text data file (see FromText); nothing is mixed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly List<AudioMixerGroup> m_groups = new List<AudioMixerGroup>();
        readonly Dictionary<string, float> m_values = new Dictionary<string, float>();

        /// <summary>The data file: one group path a line ("Master", "Master/Music"); a line "name = value" is an
        /// exposed parameter with its initial value; blank lines and lines starting with # are skipped.</summary>
        internal static AudioMixer FromText(string name, string text)
        {
            AudioMixer mixer = new AudioMixer { name = name };
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int eq = line.IndexOf('=');
                if (eq < 0) { mixer.m_groups.Add(new AudioMixerGroup(mixer, line)); continue; }
                string key = line.Substring(0, eq).Trim();
                mixer.m_values[key] = float.Parse(line.Substring(eq + 1).Trim(), CultureInfo.InvariantCulture);
            }
            return mixer;
        }

        /// <summary>The groups whose path contains the search path (all of them for an empty one).</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            return m_groups.Where(g => g.m_path.IndexOf(subPath ?? "", StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
        }

        // Only exposed parameters can be set or read, as in Unity.
        public bool SetFloat(string name, float value)
        {
            if (!m_values.ContainsKey(name)) return false;
            m_values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return m_values.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
        internal readonly string m_path;

        internal AudioMixerGroup(AudioMixer mixer, string path)
        {
            audioMixer = mixer;
            m_path = path;
            name = path.Substring(path.LastIndexOf('/') + 1);
        }

        public AudioMixer audioMixer { get; private set; }
    }
}
