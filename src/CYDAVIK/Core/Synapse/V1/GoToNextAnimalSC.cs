/*
 * A reversible animal-page command. Reversing it sends GoToPreviousAnimalPage with the same
 * direction flag it was built with, and construction logs a debug line.
 */
namespace CYDAVIK.Core.Synapse.V1
{
    using UnityEngine;

    public class GoToNextAnimalSC : SynapseCommand, ISynapseReversalCommand
    {
        private bool m_isLeftDirection;

        public GoToNextAnimalSC(bool isLeftDirection)
        {
            Debug.Log(" vvvvvvvvv Command GoToNextAnimalSC");
            m_isLeftDirection = isLeftDirection;
        }

        public void ReverseThisCommand()
        {
            Transmitter.instance.Send(new GoToPreviousAnimalPage(m_isLeftDirection));
        }
    }
}
