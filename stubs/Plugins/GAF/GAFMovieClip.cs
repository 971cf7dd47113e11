// Stand-in for the GAF animation plug-in (not its code): a movie clip that "plays" its current sequence for
// SequenceSeconds of game time (1 s unless the host sets it), then stops and raises on_stop_play. The clip
// starts on sequence 0; the host may list the clip's sequence names in `sequences`, and a name it does not
// list is added at the end (a placeholder clip has every sequence asked for).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GAFInternal.Core
{
    public interface IGAFMovieClip
    {
        int getCurrentSequenceIndex();
        int sequenceNameToIndex(string name);
        void setSequence(string name, bool playImmediately);
    }
}

namespace GAF.Core
{
    public class GAFMovieClip : MonoBehaviour, GAFInternal.Core.IGAFMovieClip
    {
        /// <summary>Game-time seconds each sequence plays for.</summary>
        public static float SequenceSeconds = 1f;

        public List<string> sequences = new List<string> { "Default" };
        public event Action<GAFInternal.Core.IGAFMovieClip> on_stop_play;

        int m_sequence;
        float m_elapsed;
        bool m_playing;

        public void play()
        {
            if (m_elapsed >= SequenceSeconds) m_elapsed = 0f;
            m_playing = true;
        }

        public int getCurrentSequenceIndex() { return m_sequence; }

        public int sequenceNameToIndex(string name)
        {
            int i = sequences.IndexOf(name);
            if (i >= 0) return i;
            sequences.Add(name);
            return sequences.Count - 1;
        }

        public void setSequence(string name, bool playImmediately)
        {
            m_sequence = sequenceNameToIndex(name);
            m_elapsed = 0f;
            m_playing = playImmediately;
        }

        void Update()
        {
            if (!m_playing) return;
            m_elapsed += Time.deltaTime;
            if (m_elapsed < SequenceSeconds - 1e-4f) return;
            m_playing = false;
            if (on_stop_play != null) on_stop_play(this);
        }
    }
}
