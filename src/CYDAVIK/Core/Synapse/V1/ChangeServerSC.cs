/*
 * A command that carries a single server string to its listeners.
 */
namespace CYDAVIK.Core.Synapse.V1
{
    public class ChangeServerSC : SynapseCommand
    {
        public string m_server;

        public ChangeServerSC(string server)
        {
            m_server = server;
        }
    }
}
