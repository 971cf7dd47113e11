// Stand-in for Unity's AudioSource and AudioListener (not Unity's code): nothing is heard; a source "plays" its clip
// for the clip's length, advanced at the start of each frame by the frame's step (audio ignores Time.timeScale).
using System;
using System.Collections.Generic;
using UnityEngine.Audio;
using UnityStandIn;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        const double Eps = 1e-6;
        static readonly List<AudioSource> s_live = new List<AudioSource>();

        static AudioSource()
        {
            Host.OnFrameStart(Tick);
            Host.OnReset(() => { s_live.Clear(); AudioListener.pause = false; AudioListener.volume = 1f; });
        }

        double m_time;
        bool m_playing, m_paused;
        readonly List<double> m_oneShots = new List<double>(); // seconds left of each PlayOneShot
        float m_volume = 1f;

        public AudioClip clip { get; set; }
        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        /// <summary>
        /// Mute, priority, panStereo, reverbZoneMix and the mixer group are only stored and nothing
        /// in this stub reads them, while in Unity they change what is heard.
        /// </summary>
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool ignoreListenerPause { get; set; }
        public int priority { get; set; } = 128;
        public float panStereo { get; set; }
        public float reverbZoneMix { get; set; } = 1f;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public float time
        {
            get { return (float)m_time; }
            set { m_time = Math.Max(0f, clip != null ? Math.Min(value, clip.length) : value); }
        }

        public int timeSamples
        {
            get { return clip != null ? (int)(m_time * clip.frequency) : 0; }
            set { if (clip != null && clip.frequency > 0) time = (float)value / clip.frequency; }
        }

        /// <summary>True while the clip plays (also while paused by AudioListener.pause) or a one-shot sounds.</summary>
        public bool isPlaying { get { return Live && (m_playing && !m_paused || m_oneShots.Count > 0); } }

        bool Live { get { return s_live.Exists(s => ReferenceEquals(s, this)); } }

        bool CanPlay()
        {
            if (enabled && gameObject.activeInHierarchy) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        void Begin()
        {
            if (!Live) s_live.Add(this);
        }

        /// <summary>Resumes a paused clip; restarts a playing one; otherwise plays from `time`.</summary>
        public void Play()
        {
            if (clip == null || !CanPlay()) return;
            if (m_playing && !m_paused) m_time = 0;
            m_playing = true; m_paused = false;
            Begin();
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        /// <summary>
        /// The volumeScale argument is ignored here; in Unity it scales the loudness of that one
        /// shot.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
            if (!CanPlay()) return;
            m_oneShots.Add(clip.length);
            Begin();
        }

        public void Stop()
        {
            m_playing = m_paused = false;
            m_time = 0;
            m_oneShots.Clear();
        }

        public void Pause() { if (m_playing) m_paused = true; }

        void Advance(double dt)
        {
            for (int i = m_oneShots.Count - 1; i >= 0; i--)
                if ((m_oneShots[i] -= dt * Math.Abs(pitch)) <= Eps) m_oneShots.RemoveAt(i);
            if (!m_playing || m_paused) return;
            double len = clip != null ? clip.length : 0;
            m_time += dt * Math.Abs(pitch);
            if (m_time < len - Eps) return;
            if (loop && len > 0) m_time = Math.Max(0, m_time - len * Math.Floor((m_time + Eps) / len));
            else { m_playing = false; m_time = 0; }
        }

        static void Tick()
        {
            double dt = Time.unscaledDeltaTime;
            for (int i = s_live.Count - 1; i >= 0; i--)
            {
                AudioSource s = s_live[i];
                if (!s.m_destroyed && !(AudioListener.pause && !s.ignoreListenerPause)) s.Advance(dt);
                if (s.m_destroyed || !s.m_playing && s.m_oneShots.Count == 0) s_live.RemoveAt(i);
            }
        }

        // An instantiated copy starts silent; a source plays on enable when playOnAwake, and stops when disabled.
        void Awake() { Stop(); }
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { Stop(); }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
