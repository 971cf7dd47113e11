/*
 * A command with no fields; its type alone is the message.
 */
namespace CYDAVIK.Core.Synapse.V1
{
    public class EndSessionSC : SynapseCommand
    {
        public EndSessionSC() { }
    }
}
