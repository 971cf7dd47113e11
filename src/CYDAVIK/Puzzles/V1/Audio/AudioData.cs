/*
 * Plays one clip on an AudioSource it adds in Awake, starting in Start, and fires UnityEvents as
 * accumulated play time passes each timestamp. Timestamps and events are paired by index. Every
 * event added through AddTimestampEvent also advances the caption text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace CYDAVIK.Puzzles.V1.Audio
{
    public class AudioData : MonoBehaviour
    {
        private const string EVENTS_TIMESTAMPS_NOT_SPECIFIED = "Timestamps time markers or events are not specified at all!";
        private const string NOT_EQUAL = "The number of timestamps and events are not equal!";
        private const string CLIP_NOT_SPECIFIED = "Clip is not specified!";

        [SerializeField] private AudioClip m_clip;
        [SerializeField] private CaptionText m_captionText;
        [SerializeField] private List<float> m_timestamps;
        [SerializeField] private List<UnityEvent> TimestampsEvent;

        private UnityAction[] actions;

        private AudioSource m_aSource;
        /// <summary>
        /// Grows only while the source is playing, so pauses do not move the timestamps forward.
        /// </summary>
        private float m_playTime;
        /// <summary>
        /// Index of the next timestamp to compare; it only increases.
        /// </summary>
        private int m_timestampsCounter;
        private bool m_timestampsAvailable;

        private void Awake ()
        {
            m_aSource = gameObject.AddComponent<AudioSource> ();
            InitializeAudioSource();
            InitializeTimestamps ( actions );
        }

        private void Start ()
        {
            PlayClip();
            if(m_timestamps.Count > 0 && TimestampsEvent.Count > 0)
            {
                m_timestampsAvailable = true;
            }
            else
            {
                Debug.LogWarning(EVENTS_TIMESTAMPS_NOT_SPECIFIED);
            }
            if(m_timestamps.Count != TimestampsEvent.Count)
            {
                Debug.LogWarning ( NOT_EQUAL );
            }
        }

        public void InitializeTimestamps(params UnityAction[] timestampEvents)
        {
            if ( timestampEvents == null || timestampEvents.Length == 0 )
            {
                return;
            }
            foreach(var listener in timestampEvents)
            {
                AddTimestampEvent ( listener );
            }
        }

		private void Update ()
		{
            if(m_aSource.isActiveAndEnabled && m_aSource.isPlaying )
            {
                m_playTime += Time.deltaTime;       
            }
            // Compares only the next timestamp, so at most one fires per frame. For example, with
            // timestamps 1.0 and 1.01 and a frame that jumps from 0.99 to 1.02, the second fires
            // on the following frame. Timestamps must therefore be ascending.
            if ( m_timestampsAvailable && m_playTime >= m_timestamps[m_timestampsCounter])
            {
                TriggerEventAtTimestamp();
            }
        }

        private void TriggerEventAtTimestamp ()
        {
            // Extra timestamps beyond the event count advance the counter without invoking
            // anything; events beyond the timestamp count never fire.
            if( m_timestampsCounter < TimestampsEvent.Count)
            {
                TimestampsEvent[m_timestampsCounter].Invoke ();
            }
            m_timestampsCounter++;
            if(m_timestampsCounter == m_timestamps.Count)
            {
                m_timestampsAvailable = false;
            }
        }

        /// <summary>
        /// Each added event also calls m_captionText.Next, which needs a caption assigned, and it
        /// fires only if a timestamp exists at its index.
        /// </summary>
        public void AddTimestampEvent(UnityAction listener)
        {
            TimestampsEvent.Add(new UnityEvent ());
            TimestampsEvent[TimestampsEvent.Count - 1].AddListener ( listener );
            TimestampsEvent[TimestampsEvent.Count - 1].AddListener ( m_captionText.Next );
        }

        private void PlayClip ()
        {
            if(m_aSource != null && m_aSource.clip != null)
            {
                m_aSource.Play ();
            }
            else
            {
                Debug.LogWarning ( CLIP_NOT_SPECIFIED );
            }
        }

        private void SetClip(AudioClip clip)
        {
            m_aSource.clip = clip;
        }

        private void InitializeAudioSource()
        {
            m_aSource.playOnAwake = false;
            m_aSource.clip = m_clip;
            // Fixed volume of 0.25 for every clip.
            m_aSource.volume = 0.25f;
        }

        /// <summary>
        /// Keeps the caller's timestamp and event lists as given rather than copies, and does not
        /// start playback. m_timestampsAvailable is decided in Start, so this must run before Start
        /// to take effect.
        /// </summary>
        public void InitializeAudioData(AudioClip clip , CaptionText text , List<float> timestamps , List<UnityEvent> timestampsEvents)
        {
            m_clip = clip;
            m_timestamps = timestamps;
            m_captionText = text;
            TimestampsEvent = new List<UnityEvent> ();
            TimestampsEvent = timestampsEvents;

            InitializeAudioSource ();
        }
    }
}
