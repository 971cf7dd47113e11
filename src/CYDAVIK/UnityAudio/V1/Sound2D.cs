using UnityEngine;
using System.Collections;
using System;

namespace CYDAVIK.UnityAudio.V1
{
    /// <summary>
    /// Sound2D extends Unity AudioSource with some more functionality.
    /// Sound2D plays sound2ds on <see cref="AudioGroupType"/>  channels.
    /// This class is intended to be used with the <see cref="Sound2dController"/>
    /// </summary>
    public class Sound2D : MonoBehaviour
    {
        internal SoundFinishedPlaying finishedPlayingCallback { set { m_finishedPlayingCallback = value; } }
        internal int timeAsSample { get { return m_audioSrc.timeSamples; } }
        internal float timeAsSeconds { get { return m_audioSrc.time; } set { m_audioSrc.time = value; } }
        internal AudioDataLoadState loadState { get { if (m_audioSrc.clip != null) return m_audioSrc.clip.loadState; else return AudioDataLoadState.Failed; } }
        internal string soundName { get { return m_soundName; } }
        internal float volume { get { return m_audioSrc.volume; } set { m_audioSrc.volume = value; } }
        internal bool shouldDestroyAfterPlayed { get { return m_shouldDestroyAfterPlayed; } set { m_shouldDestroyAfterPlayed = value; } }
        internal float pitch { get { return m_audioSrc.pitch; } set { m_audioSrc.pitch = value; } }
        internal float reverbZoneMix { get { return m_audioSrc.reverbZoneMix; } set { m_audioSrc.reverbZoneMix = value; } }
        internal float duration { get { if (m_audioSrc && m_audioSrc.clip) return m_audioSrc.clip.length; else return 0; } }
        internal float panStereo { get { return m_audioSrc.panStereo; } set { m_audioSrc.panStereo = value; } }
        internal float samplingRate { get { return m_audioSrc.clip.frequency; } }
        internal int priority { get { return m_audioSrc.priority; } set { m_audioSrc.priority = value; } }
        internal bool isLooped { get { return m_audioSrc.loop; } set { m_audioSrc.loop = value; } }

        internal bool isMute { get { return m_audioSrc.mute; } }
        internal bool isPaused { get { return !m_audioSrc.isPlaying; } }
        internal bool isPlaying { get { if (m_audioSrc != null) return m_audioSrc.isPlaying; else return false; } }
        internal bool isPlayedOnAwake { get; private set; }
        internal bool isPlayedOnLoad { get { return m_playOnStart; } }
        internal bool isKeptAlive { get; private set; }
        internal AudioGroupType audioGroupType { get; private set; }
        internal bool isPlayedThroughSceneLoad { get; private set; }
        internal int clipKey { get; private set; }
        public bool ignoreDuplication { get; set; }

        /// <summary>
        /// The method called when the sound has finished.
        /// </summary>
        internal SoundFinishedPlaying m_finishedPlayingCallback;
        /// <summary>
        /// The method called when the sound has started.
        /// </summary>
        internal SoundStartedPlaying m_startedPlayingCallback;
        /// <summary>
        /// The method called when the sound has stopped.
        /// </summary>
        internal SoundStoppedPlaying m_stoppedPlayingCallback;

        internal SoundStoppedPlaying m_pausedPlayingCallback;
        internal static Action<Sound2D> OnSoundDestroying;

        private string m_soundName;
        private string m_tag;
        private bool m_isStreamed;
        private bool m_shouldDestroyAfterPlayed;
        private bool m_resumeAfterScenePause;
        private bool m_playOnStart;
        private float m_delay;

        private AudioSource m_audioSrc;
        private bool m_isPaused;
        private bool m_isPlayingLastFrame;

        // Use this for initialization
        void Start()
        {
            m_audioSrc.enabled = true;
            if (m_playOnStart || isPlayedOnAwake)
            {
                Debug.Log("MBF " + m_playOnStart + " " + isPlayedOnAwake + " " + Time.time);
                Play(m_startedPlayingCallback);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (!isPlaying && m_isPlayingLastFrame && !m_isPaused)
            {
                if (m_finishedPlayingCallback != null)
                {
                    m_finishedPlayingCallback(m_soundName);
                }
                if (m_shouldDestroyAfterPlayed)
                {
                    Destroy(gameObject);
                }
            }

            m_isPlayingLastFrame = isPlaying;
        }

        private void OnDestroy()
        {
            if(OnSoundDestroying!=null)
            {
                OnSoundDestroying(this);
            }
        }

        #region Methods
        /// <summary>
        /// Sound2D is instantiated here and assigned to a GameObject.
        /// </summary>
        /// <returns>The create.</returns>
        /// <param name="config">Config.</param>
        internal static Sound2D Create(SoundConfigParamObject config)
        {
            GameObject soundObj = new GameObject("[~Sound2D] " + config.m_uniqueId);
            Sound2D ss2DComponent = soundObj.AddComponent<Sound2D>();
            if (ss2DComponent.InitialConfiguration(config))
            {
                return ss2DComponent;
            }
            else
            {
                Destroy(soundObj);
                return null;
            }
        }
        internal void SetCurrentPositionAsSamples(int sample, bool forcePlay = true)
        {
            if (m_audioSrc.clip.samples == 0)
            {
                Debug.LogError("Clip sample is zero. Are you sure the clip has been loaded? Setting position for streamed audio is not supported.");
                return;
            }

            int clampedSample = Mathf.Clamp(sample, 0, m_audioSrc.clip.samples);
            float seconds = (float)clampedSample / (float)m_audioSrc.clip.samples * m_audioSrc.clip.length;
            SetCurrentPosition(seconds, forcePlay);
        }

        internal void SetCurrentPosition(float position, bool forcePlay = true)
        {
            if (m_isStreamed)
            {
                Debug.LogError("Audio streaming does not support seeking in the audio clip. See http://docs.unity3d.com/ScriptReference/WWW.GetAudioClip.html for details");
                return;
            }

            m_audioSrc.time = Mathf.Clamp(position, 0, m_audioSrc.clip.length);

            if (!m_audioSrc.isPlaying && forcePlay)
            {
                AudioSourcePlay();
            }
        }

        internal void AudioSourcePlay()
        {
            m_audioSrc.Play();
            m_isPaused = false;
            m_playOnStart = false;
        }

        /// <summary>
        /// Play the Sound2D at the given <see cref="AudioGroupType"/>
        /// </summary>
        /// <param name="startedPlayingCallback">Called when playing has started.</param>
        internal void Play(SoundStartedPlaying startedPlayingCallback=null)
        {
            if (!m_audioSrc.enabled)
            {
                m_playOnStart = true;
                Debug.Log("MBF m_playOnStart = " + m_playOnStart + " " + Time.time);
                m_startedPlayingCallback = startedPlayingCallback;
            }
            else if (m_delay > 0)
            {
                StartCoroutine(doPlayDelay(startedPlayingCallback, m_soundName, m_delay));
            }
            else
            {
                doPlay(startedPlayingCallback, m_soundName);
            }
        }

        internal void PlayOneShot()
        {
            m_audioSrc.PlayOneShot(m_audioSrc.clip);
        }

        IEnumerator doPlayDelay(SoundStartedPlaying startedPlayingCallback, string m_soundName, float delay)
        {
            yield return new WaitForSeconds(delay);
            doPlay(startedPlayingCallback, m_soundName);
        }

        internal void doPlay(SoundStartedPlaying startedPlayingCallback, string m_soundName)
        {
            Debug.Log("MBF doPlay " + m_audioSrc.isPlaying + " " + Time.time);
            if (!m_audioSrc.isPlaying || ignoreDuplication) // Assume we want to play if it's currently paused and not playing.
            {
                AudioSourcePlay();
            }

            if (startedPlayingCallback != null)
            {
                startedPlayingCallback(m_soundName);
            }
        }

        /// <summary>
        /// Stops the Sound2D at the given <see cref="AudioGroupType"/>.
        /// </summary>
        internal void Stop()
        {
            if (m_audioSrc != null)
            {
                m_audioSrc.Stop();
                m_isPaused = true;
            }
            // As we have stopped it here this is valid even when not playing the sound.
            if (m_stoppedPlayingCallback != null)
            {
                m_stoppedPlayingCallback(m_soundName);
            }
        }

        internal void Pause(bool isScenePause = false)
        {
            if (isScenePause && m_audioSrc.isPlaying)
            {
                m_resumeAfterScenePause = true;
            }
            else
            {
                m_resumeAfterScenePause = false;
            }

            if (m_audioSrc != null && m_audioSrc.isPlaying)
            {
                m_audioSrc.Pause();
                m_isPaused = true;
            }
        }

        internal void ResumeAfterScenePause()
        {
            if (m_resumeAfterScenePause) {
                Play();
            }
        }

        /// <summary>
        /// Mute the Sound2D clip, it will still be playing on the current <see cref="AudioGroupType"/> group but
        /// no sound will play.
        /// </summary>
        /// <param name="mute">If set to <c>true</c> mute.</param>
        internal void Mute(bool mute)
        {
            m_audioSrc.mute = mute;
        }

        /// <summary>
        /// This is a simple check to see if this clip has the passed in tag.
        /// </summary>
        /// <returns><c>true</c>, if tag was attached, <c>false</c> otherwise.</returns>
        /// <param name="tag">Tag.</param>
        internal bool HasTag(string tag)
        {
            if (m_tag == tag)
                return true;
            else
                return false;
        }
        #endregion
        #region Helper Functions
        
        /// <summary>
        /// Initial configuration of the Sound2D using <see cref="SoundConfigParamObject"/> which is a wrapper for
        /// all the params.
        /// </summary>
        /// <param name="config">Config.</param>
        private bool InitialConfiguration(SoundConfigParamObject config)
        {
            if ((m_audioSrc = gameObject.GetComponent<AudioSource>()) == null)
            {
                m_audioSrc = gameObject.AddComponent<AudioSource>();
            }

            // Double check in case there is no component.
            if (m_audioSrc == null || Sound2dChannelController.instance == null || config == null)
            {
                Debug.LogWarning("Sound Sytem not initialized");
                return false;
            }

            m_audioSrc.outputAudioMixerGroup = Sound2dChannelController.instance.GetAudioMixerGroup(config.m_groupType);

            m_soundName = config.m_uniqueId;
            m_tag = config.m_tag;
            m_audioSrc.loop = config.m_isLooped;
            m_isStreamed = config.m_isStreamed;
            m_shouldDestroyAfterPlayed = config.m_destroyAfterPlaying;
            m_audioSrc.volume = config.m_volume;
            m_audioSrc.pitch = config.m_pitch;
            m_audioSrc.playOnAwake = false;// disable Unity autoplay; we will manage Playing in code.
            m_finishedPlayingCallback = config.m_finishedPlayingCallback;
            m_stoppedPlayingCallback = config.m_stoppedPlayingCallback;
            m_playOnStart = config.m_isPlayOnLoad;

            this.ignoreDuplication = config.ignoreDuplication;
            Debug.Log("MBF m_playOnStart = " + m_playOnStart + " " + Time.time);
            m_delay = config.m_delay;
            isPlayedOnAwake = config.m_isPlayOnAwake;
            isPlayedThroughSceneLoad = config.m_isPlayedThroughSceneLoad;
            isKeptAlive = config.m_isKeepAlive;
            audioGroupType = config.m_groupType;

            if (config.m_clip != null)
            {
                clipKey = config.m_pathToClip.GetHashCode();
                m_audioSrc.clip = config.m_clip;
            }            
            else
            {
                Debug.LogError("Audio clip cannot be null when instiantiating a new Sound2D.");
                return false;
            }

            m_audioSrc.enabled = false;// start by doing nothing; we will explicitly enable it when playing
            return true;
        }
        #endregion

        public delegate void SoundFinishedPlaying(string soundUniqueID);
        public delegate void SoundPausedPlaying(string soundUniqueID);
        public delegate void SoundStartedPlaying(string soundUniqueID);
        public delegate void SoundStoppedPlaying(string soundUniqueID);
    }
}
