/*
 * Wraps a reversible command so listeners receive it as one message type; the wrapped command is
 * fixed at construction.
 */
namespace CYDAVIK.Core.Synapse.V1
{
    public class HandleReversableCommandSC : SynapseCommand
    {
        public ISynapseReversalCommand reversableCommand { get; private set; }

        public HandleReversableCommandSC(ISynapseReversalCommand command)
        {
            reversableCommand = command;
        }
    }
}
