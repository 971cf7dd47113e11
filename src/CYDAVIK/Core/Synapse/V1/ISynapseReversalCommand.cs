/*
 * A command that can be undone: reversing it sends whatever command undoes it.
 */
namespace CYDAVIK.Core.Synapse.V1
{
    public interface ISynapseReversalCommand
    {
        void ReverseThisCommand();
    }
}
