/*
 * Per-scene registry that maps each AudioGroupType to the AudioMixerGroup whose name matches the
 * enum name, ignoring case. Awake stores the component in a static instance, loads the mixer named
 * AUDIO_MIXER_NAME from Resources, and builds the map. Sound2D uses GetAudioMixerGroup to route
 * its AudioSource. The volume setters write the mixer's exposed parameter named after the group.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
#endregion
namespace CYDAVIK.UnityAudio.V1
{
    public class Sound2dChannelController : MonoBehaviour
    {
        public const string AUDIO_MIXER_NAME = "AudioMixer";

        /// <summary>
        /// Set up and store the list of groups.
        /// </summary>
        private Dictionary<AudioGroupType, AudioMixerGroup> m_groupDict;
        private static Sound2dChannelController m_instance;

        #region Properties
        public static Sound2dChannelController instance
        {
            get
            {
                return m_instance;
            }
            private set
            {
                m_instance = value;
            }
        }
        #endregion

        #region Unity Functions
        void Awake()
        {
            // The most recent Awake overwrites the static instance, so with several controllers
            // the last one to wake wins.
            m_instance = this;

            m_groupDict = new Dictionary<AudioGroupType, AudioMixerGroup>();

            AudioGroupType[] audioGroupTypeArr = (AudioGroupType[])Enum.GetValues(typeof(AudioGroupType));
            AudioMixer audioMixer = Resources.Load<AudioMixer>(AUDIO_MIXER_NAME);
            if (audioMixer == null)
            {
                Debug.LogError(string.Format("{0} was not found. Audio will not work.", AUDIO_MIXER_NAME));
            }
            else
            {
                // An empty path matches every group in the mixer. For each enum value, the first
                // group whose lowercase name equals it is used.
                AudioMixerGroup[] groupArr = audioMixer.FindMatchingGroups(string.Empty);
                for (int i = 0; i < audioGroupTypeArr.Length; ++i)
                {
                    string typeStr = audioGroupTypeArr[i].ToString().ToLower();
                    for (int j = 0; j < groupArr.Length; ++j)
                    {
                        if (groupArr[j].name.ToLower().Equals(typeStr))
                        {
                            m_groupDict.Add(audioGroupTypeArr[i], groupArr[j]);
                            break;
                        }
                    }
                }
            }

            // A mismatch means at least one enum value found no group; those types are missing
            // from the map and are logged here.
            if (audioGroupTypeArr.Length != m_groupDict.Count)
            {
                Debug.LogError("All groups defined in AudioGroupType must have a matchng AudioMixerGroup. This will impair Audio functionality.");
            }
        }
        #endregion

        public AudioMixerGroup GetAudioMixerGroup(AudioGroupType type)
        {
            AudioMixerGroup audioMixerGroup;
            if (m_groupDict.TryGetValue(type, out audioMixerGroup))
            {
                return audioMixerGroup;
            }

            Debug.LogError("You requested an audio group that was not defined in Sound2dChannelController.");
            return null;
        }

        public void ChangeAudioGroupVolume(AudioGroupType type, float volume)
        {
            // Maps 0..1 linearly onto -80..20 dB: 0 becomes -80, 0.5 becomes -30, 0.8 becomes 0,
            // and 1 becomes 20. Inputs outside 0..1 are clamped first.
            float aVol = Mathf.Abs(Mathf.Clamp01(volume));
            volume = -80f + ( aVol * 100f );

            ChangeAudioGroupVolumeDb(type, volume);
        }

        public void ChangeAudioGroupVolumeDb(AudioGroupType type, float volume)
        {
            volume = Mathf.Clamp(volume, -80f, 20f);
            // Indexes the map directly, so a type with no matched group throws
            // KeyNotFoundException here and in GetAudioGroupVolume.
            m_groupDict[type].audioMixer.SetFloat(GetTypeVolumeString(type), volume);
        }

        public float GetAudioGroupVolume(AudioGroupType type)
        {
            float volume;
            m_groupDict[type].audioMixer.GetFloat(GetTypeVolumeString(type), out volume);
            return volume;
        }

        private string GetTypeVolumeString(AudioGroupType type)
        {
            // Exposed parameter name, e.g. MASTER gives "masterVolume"; the mixer must expose a
            // parameter by that exact name.
            return type.ToString().ToLower() + "Volume";
        }
    }
}
