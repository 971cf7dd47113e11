/*
 * Contract for audio rule sets, keyed by AudioGroupType. A rule set says which groups block a
 * group from playing, which groups it stops, what volume factor it gets given the groups currently
 * playing, and whether it loops.
 */
using System.Collections.Generic;

namespace CYDAVIK.UnityAudio.V1
{
    public abstract class BaseAudioRules
    {
        internal string RulesNames
        {
            get
            {
                // Runtime type name of the concrete rule class, e.g. the full name of
                // DefaultAudioRules.
                return this.GetType().ToString();
            }
        }

        protected abstract float GetReducedAudio(AudioGroupType groupType);
        internal abstract bool GetPreventedBy(AudioGroupType type, out List<AudioGroupType> preventByList);
        internal abstract List<AudioGroupType> GetStoppedGroups(AudioGroupType type);
        internal abstract float GetVolumeReduction(List<AudioGroupType> currentAudioGroups, AudioGroupType audioGroup);
        internal abstract bool GetIsLooped(AudioGroupType type);
    }
}
