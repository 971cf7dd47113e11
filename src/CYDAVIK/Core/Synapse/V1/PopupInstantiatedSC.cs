/*
 * Synapse command with no members of its own; its nested IListener binds listeners to this command
 * type.
 */
using UnityEngine;

namespace CYDAVIK.Core.Synapse.V1
{
    public class PopupInstantiatedSC : SynapseCommand
    {
        public interface IListener : ISynapseListener<PopupInstantiatedSC> { }
    }
}
