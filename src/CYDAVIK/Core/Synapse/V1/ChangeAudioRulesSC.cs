/*
 * Command carrying a set of audio rules, supplied at construction, to its listeners.
 */
namespace CYDAVIK.Core.Synapse.V1
{

    public class ChangeAudioRulesSC : SynapseCommand
    {
        public UnityAudio.V1.BaseAudioRules m_rules;

        public ChangeAudioRulesSC(UnityAudio.V1.BaseAudioRules rules)
        {
            m_rules = rules;
        }
    }
}
