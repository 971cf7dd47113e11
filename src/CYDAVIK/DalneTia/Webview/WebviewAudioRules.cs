/*
 * Supplies audio rules for the webview that leave every group independent: no group is prevented
 * or stopped by another, volume reduction always comes back as full volume 1, and the only looping
 * entry is background audio, registered in the constructor.
 */
using System.Collections.Generic;
using CYDAVIK.UnityAudio.V1;

namespace CYDAVIK.DalneTia.Webview
{
    public class WebviewAudioRules : BaseAudioRules
    {
        public const float DEFAULT_REDUCED_VOLUME = 0.5f;
        public const float DEFAULT_VOLUME = 1;

        private Dictionary<AudioGroupType, List<AudioGroupType>> m_preventedBy;
        private Dictionary<AudioGroupType, List<AudioGroupType>> m_stops;
        private Dictionary<AudioGroupType, List<AudioGroupType>> m_volumeReduced;
        private Dictionary<AudioGroupType, bool> m_loops;

        public WebviewAudioRules()
        {
            m_loops = new Dictionary<AudioGroupType, bool>();
            m_loops.Add(AudioGroupType.BACKGROUND_AUDIO, true);
        }

        protected override float GetReducedAudio(AudioGroupType groupType)
        {
            return DEFAULT_VOLUME;
        }

        /// <summary>
        /// Reports that nothing blocks this group: the result is false with a null list, so callers
        /// must check the return before using the list.
        /// </summary>
        internal override bool GetPreventedBy(AudioGroupType type, out List<AudioGroupType> preventByList)
        {
            preventByList = null;
            return false;
        }

        internal override List<AudioGroupType> GetStoppedGroups(AudioGroupType type)
        {
            return null;
        }

        internal override float GetVolumeReduction(List<AudioGroupType> currentAudioGroups, AudioGroupType audioGroup)
        {
            return 1.0f;
        }

        internal override bool GetIsLooped(AudioGroupType type)
        {
            // Groups with no entry in m_loops, which is every group except BACKGROUND_AUDIO, are
            // reported as not looped instead of throwing on the missing key.
            return m_loops.ContainsKey(type) ? m_loops[type] : false;
        }
    }
}
