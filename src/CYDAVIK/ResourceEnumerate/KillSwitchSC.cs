/*
 * Carries the kill-switch prompts of the resource enumerate reply: informative ones the user may
 * dismiss and restrictive ones that stop the app for the versions they name.
 */
using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.ResourceEnumerate
{
    public class KillSwitchSC : SynapseCommand
    {
        public KillSwitchData m_killSwitchData;

        public KillSwitchSC(KillSwitchData killSwitchData)
        {
            m_killSwitchData = killSwitchData;
        }
    }
}
