// Stand-in for Unity's legacy Animation and AnimationState (not Unity's code): playing a clip runs it for its
// length in game time, samples its curves onto the bound properties each frame (and at its end), and sends its
// events as messages at their times (and the scene stand-in's events for the clip, see UnityStandIn.AnimationEvents).
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal Animation m_owner;
        internal bool m_playing;
        internal float m_start, m_time;

        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public WrapMode wrapMode { get; set; }

        public float time
        {
            get { return m_playing ? Time.time - m_start : m_time; }
            set { m_time = value; if (m_playing) m_owner.Run(this); }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_states = new List<AnimationState>();
        internal readonly List<StandInAnimationEvent> m_standInEvents = new List<StandInAnimationEvent>();
        int m_generation;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get { return m_states.Exists(s => s.m_playing); } }

        public AnimationState this[string name] { get { return m_states.Find(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return m_states.GetEnumerator(); }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) { Debug.LogError("The clip to add is null"); return; }
            AnimationState s = this[newName];
            if (s == null) m_states.Add(s = new AnimationState { m_owner = this, name = newName });
            s.clip = clip;
        }

        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }

        public bool Play()
        {
            if (clip == null) return false;
            if (m_states.Find(s => s.clip == clip) == null) AddClip(clip, clip.name);
            return Play(m_states.Find(s => s.clip == clip).name);
        }

        /// <summary>Stops the other clips and plays this one from its time (0 unless set); a clip that is already
        /// playing goes on, as in Unity (Rewind restarts it).</summary>
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The AnimationState '" + animation + "' could not be played because it couldn't be found!");
                return false;
            }
            if (!enabled || !gameObject.activeInHierarchy) return false;
            foreach (AnimationState s in m_states) if (s != state) Halt(s);
            if (state.m_playing) return true;
            Run(state);
            return true;
        }

        public void Stop() { foreach (AnimationState s in m_states) Halt(s); }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) Halt(s); }
        public void Rewind() { foreach (AnimationState s in m_states) s.time = 0f; }

        void Halt(AnimationState s)
        {
            if (s.m_playing) m_generation++;
            s.m_playing = false;
            s.m_time = 0f;
        }

        /// <summary>(Re)starts the state at its time: its events from there (the clip's and the scene stand-in's for
        /// its name) and its end are scheduled in game time.</summary>
        internal void Run(AnimationState s)
        {
            int gen = ++m_generation;
            s.m_playing = true;
            s.m_start = Time.time - s.m_time;
            float len = s.clip.length, from = s.m_time;
            foreach (AnimationEvent e in s.clip.events)
                if (e.time >= from && e.time <= len + 1e-4f)
                    Host.After(e.time - from, () => { if (Current(gen)) e.Send(gameObject); });
            foreach (StandInAnimationEvent e in m_standInEvents)
                if (e.key == s.name && e.delay >= from)
                    Host.After(e.delay - from, () => { if (Current(gen)) gameObject.SendMessage(e.method, SendMessageOptions.DontRequireReceiver); });
            Host.After(0f, () => Tick(s, gen));
            Host.After(len - from, () =>
            {
                if (!Current(gen)) return;
                WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
                s.clip.Sample(gameObject, len);
                if (mode == WrapMode.Loop && len > 0f) { s.m_time = 0f; Run(s); }
                else if (mode != WrapMode.ClampForever) { s.m_playing = false; s.m_time = 0f; }
            });
        }

        // Samples the playing clip once a frame, after Update and the coroutines, as Unity evaluates animations.
        void Tick(AnimationState s, int gen)
        {
            if (!Current(gen) || !s.m_playing) return;
            s.clip.Sample(gameObject, s.time);
            Host.After(0f, () => Tick(s, gen));
        }

        bool Current(int gen) { return gen == m_generation && !m_destroyed && enabled && gameObject.activeInHierarchy; }

        // An instantiated copy starts still; the default clip plays when enabled, everything stops when disabled.
        void Awake() { foreach (AnimationState s in m_states) { s.m_playing = false; s.m_time = 0f; } }
        void OnEnable() { if (playAutomatically && clip != null) Play(); }
        void OnDisable() { Stop(); m_generation++; }
    }
}
