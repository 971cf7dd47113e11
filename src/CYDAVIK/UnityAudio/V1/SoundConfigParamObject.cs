/*
 * Serializable bag of settings that Sound2D.Create reads when it builds and configures a sound
 * object. Equality and hashing use only the unique id and the clip path, so two configs with the
 * same id and path count as the same sound whatever their other settings.
 */
using System;
using UnityEngine;

namespace CYDAVIK.UnityAudio.V1
{
    [Serializable]
    public class SoundConfigParamObject
    {
        public bool m_isStreamed;
        public bool m_isLooped;
        /// <summary>
        /// Defaults to true, so Sound2D's Start plays the sound unless the caller clears this.
        /// </summary>
        public bool m_isPlayOnAwake = true;
        public bool m_destroyAfterPlaying;
        public bool m_isKeepAlive;
        public bool m_isPlayedThroughSceneLoad;
        public AudioGroupType m_groupType = AudioGroupType.MASTER;
        public float m_volume = 1f;
        public float m_pitch = 1f;
        public Sound2D.SoundFinishedPlaying m_finishedPlayingCallback;
        public Sound2D.SoundStoppedPlaying m_stoppedPlayingCallback;
        /// <summary>
        /// Above zero, Sound2D.Play waits this many seconds in a coroutine before starting.
        /// </summary>
        public float m_delay = 0f;
        public string m_uniqueId;
        /// <summary>
        /// When m_clip is set, Sound2D hashes this path into clipKey, so it must not be null then.
        /// </summary>
        public string m_pathToClip;
        public string m_tag;
        public bool m_playOneShot;//ADDED NEW PARAM TO HANDLE PLAY ONE SHOT SOUND CONFIG
        /// <summary>
        /// Sound2D.InitialConfiguration fails with null here: it logs an error, and Create destroys
        /// the object and returns null.
        /// </summary>
        public AudioClip m_clip;
        public bool ignoreDuplication { get; set; }

        public bool m_isPlayOnLoad = false;
        internal bool m_stoppedDuringDownload = false;

        public SoundConfigParamObject()
        {
        }
        /// <summary>
        /// Fields not covered by parameters keep their initialisers: m_delay 0, m_isPlayOnLoad
        /// false, m_clip null and ignoreDuplication false.
        /// </summary>
        public SoundConfigParamObject(
            string pathToClip,
            string uniqueId = null,
            string tag = null,
            bool isStreamed = false,
            bool isLooped = false,
            bool isPlayOnAwake = true,
            bool destroyAfterPlaying = false,
            bool isKeepAlive = false,
            bool isPlayedThroughSceneLoad = false,
            AudioGroupType groupType = AudioGroupType.MASTER,
            float volume = 1f,
            float pitch = 1f,
            Sound2D.SoundFinishedPlaying finishedPlayingCallback = null,
            Sound2D.SoundStoppedPlaying stoppedPlayingCallback = null
        )
        {
            m_isStreamed = isStreamed;
            m_isLooped = isLooped;
            m_isPlayOnAwake = isPlayOnAwake;
            m_destroyAfterPlaying = destroyAfterPlaying;
            m_isKeepAlive = isKeepAlive;
            m_isPlayedThroughSceneLoad = isPlayedThroughSceneLoad;
            m_groupType = groupType;
            m_volume = volume;
            m_pitch = pitch;
            m_uniqueId = uniqueId;
            m_pathToClip = pathToClip;
            m_finishedPlayingCallback = finishedPlayingCallback;
            m_stoppedPlayingCallback = stoppedPlayingCallback;
            m_tag = tag;
        }

        /// <summary>
        /// Compares the concatenation of uniqueId and pathToClip, matching GetHashCode so the type
        /// behaves consistently as a dictionary key.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            SoundConfigParamObject otherObj = obj as SoundConfigParamObject;
            if (otherObj == null)
            {
                return false;
            }
            else
            {
                string thisHash = m_uniqueId + string.Empty + m_pathToClip;
                string otherHash = otherObj.m_uniqueId + string.Empty + otherObj.m_pathToClip;
                if (thisHash.Equals(otherHash))
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            string prehash = m_uniqueId + string.Empty + m_pathToClip;
            return prehash.GetHashCode();
        }
    }
}
