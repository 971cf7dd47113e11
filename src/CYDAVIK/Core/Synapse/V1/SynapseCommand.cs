/*
 * Base of every Synapse command (SC). A command is a plain message object: the Transmitter hands it to
 * every listener of its runtime type.
 */
namespace CYDAVIK.Core.Synapse.V1
{
    public class SynapseCommand
    {
        public SynapseCommand()
        {
        }
    }
}
