/*
 * Fixed rule tables built once in the constructor. ROLLOVER is blocked by CONTENT, and EFFECT is
 * blocked by VIDEO. CONTENT stops CONTENT and ROLLOVER, BACKGROUND stops itself, and ROLLOVER
 * stops itself. EFFECT is reduced while CONTENT or ROLLOVER plays, and only BACKGROUND loops. Each
 * query is a dictionary lookup, and a group missing from a table gets the neutral answer: not
 * prevented, null stop list, full volume, or not looped.
 */
using System;
using System.Collections.Generic;

namespace CYDAVIK.UnityAudio.V1
{
    public class DefaultAudioRules : BaseAudioRules 
    {
        public const float DEFAULT_REDUCED_VOLUME = 0.5f;
        public const float DEFAULT_VOLUME = 1f;

        /// <summary>
        /// Maps a group to the groups whose presence prevents it from playing.
        /// </summary>
        private Dictionary<AudioGroupType, List<AudioGroupType>> m_preventedBy;
        private Dictionary<AudioGroupType, List<AudioGroupType>> m_stops;
        /// <summary>
        /// Maps a group to the groups that cause its volume to drop when any of them is currently
        /// playing.
        /// </summary>
        private Dictionary<AudioGroupType, List<AudioGroupType>> m_volumeReduced;
        private Dictionary<AudioGroupType, bool> m_loops;

        public DefaultAudioRules()
        {
            m_preventedBy = new Dictionary<AudioGroupType, List<AudioGroupType>>();
            m_preventedBy.Add(
                AudioGroupType.ROLLOVER_AUDIO, 
                new List<AudioGroupType>(){ 
                    AudioGroupType.CONTENT_AUDIO 
                }
            );
            m_preventedBy.Add(
                AudioGroupType.EFFECT_AUDIO, 
                new List<AudioGroupType>(){ 
                    AudioGroupType.VIDEO_AUDIO 
                }
            );
            
            m_stops = new Dictionary<AudioGroupType, List<AudioGroupType>>();
            m_stops.Add(
                    AudioGroupType.CONTENT_AUDIO, 
                    new List<AudioGroupType>(){ 
                        AudioGroupType.CONTENT_AUDIO, 
                        AudioGroupType.ROLLOVER_AUDIO 
                    }
                );
            m_stops.Add(
                AudioGroupType.BACKGROUND_AUDIO,
                new List<AudioGroupType>(){ 
                    AudioGroupType.BACKGROUND_AUDIO
                }
            );
            m_stops.Add(
                AudioGroupType.ROLLOVER_AUDIO,
                new List<AudioGroupType>(){ 
                    AudioGroupType.ROLLOVER_AUDIO
                }
            );
           
            m_volumeReduced = new Dictionary<AudioGroupType, List<AudioGroupType>>();
            m_volumeReduced.Add(
                AudioGroupType.EFFECT_AUDIO, 
                new List<AudioGroupType>(){AudioGroupType.CONTENT_AUDIO, AudioGroupType.ROLLOVER_AUDIO}
            );
            
            m_loops = new Dictionary<AudioGroupType, bool>();
            m_loops.Add(AudioGroupType.BACKGROUND_AUDIO, true);
        }

        /// <summary>
        /// Only EFFECT_AUDIO maps to DEFAULT_REDUCED_VOLUME (0.5); every other group stays at 1.
        /// </summary>
        protected override float GetReducedAudio(AudioGroupType groupType)
        {
            float v = DEFAULT_VOLUME;
            switch(groupType)
            {
                case AudioGroupType.EFFECT_AUDIO:
                    v = DEFAULT_REDUCED_VOLUME;
                    break;
            }
            
            return v;
        }

        /// <summary>
        /// Returns false with a null out list when the group has no blockers; the list returned is
        /// the stored one, not a copy.
        /// </summary>
        internal override bool GetPreventedBy(AudioGroupType type, out List<AudioGroupType> preventByList)
        {
            bool b = m_preventedBy.ContainsKey(type);
            if (b)
            {
                preventByList = m_preventedBy[type];
            }
            else
            {
                preventByList = null;
            }
            return b;
		}
		
		/// <summary>
		/// Returns null, not an empty list, for groups that stop nothing, so callers must
		/// null-check. The list returned is the instance held in m_stops.
		/// </summary>
		internal override List<AudioGroupType> GetStoppedGroups(AudioGroupType type)
		{
            List<AudioGroupType> stopped = null;
            if (m_stops.ContainsKey(type))
            {
                stopped = m_stops[type];
            }
            return stopped;
        }

        /// <summary>
        /// Example: current [BACKGROUND, CONTENT] with group EFFECT: CONTENT is in EFFECT's list,
        /// so the result is 0.5. Group CONTENT has no entry, so the result is 1. A null current
        /// list also gives 1.
        /// </summary>
        internal override float GetVolumeReduction(List<AudioGroupType> currentAudioGroups, AudioGroupType audioGroup)
        {
            float v = DEFAULT_VOLUME;
            if (currentAudioGroups != null && m_volumeReduced.ContainsKey(audioGroup))
            {
                for(int i = 0; i < currentAudioGroups.Count ; i++)
                {
                    if (m_volumeReduced[audioGroup].Contains(currentAudioGroups[i]))
                    {
                        v = GetReducedAudio(audioGroup);
                        break;
                    }
                }
            }
            return v;
        }

        internal override bool GetIsLooped(AudioGroupType type)
        {
            // Groups with no entry default to not looped.
            return m_loops.ContainsKey(type) ? m_loops[type] : false;
        }
    }
}
