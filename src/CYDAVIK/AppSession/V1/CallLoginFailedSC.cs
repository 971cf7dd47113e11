/*
 * Carries the server's error code after a rejected login; the constructor always replaces the -1
 * default.
 */
using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.AppSession.V1
{
    public class CallLoginFailedSC : SynapseCommand
    {
        public int m_code = -1;
        public CallLoginFailedSC(int code)
        {
            m_code = code;
        }
    }
}
