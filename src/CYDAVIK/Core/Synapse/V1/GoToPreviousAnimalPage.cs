/*
 * Sent when a GoToNextAnimalSC is reversed; it carries that command's direction flag publicly and
 * logs on construction.
 */
namespace CYDAVIK.Core.Synapse.V1
{
    using UnityEngine;

    public class GoToPreviousAnimalPage : SynapseCommand
    {
        public bool m_isLeftDirection;

        public GoToPreviousAnimalPage(bool isLeftDirection)
        {
            Debug.Log(" sssssssss Command GoToPreviousAnimalPage");
            m_isLeftDirection = isLeftDirection;
        }
    }
}
