using UnityEngine;
using CYDAVIK.Core.Synapse.V1;

namespace BribeRex.Utility.V1
{
    /// <summary>
    /// This SC is fired when a login fails.
    /// </summary>
    public class LoginFailedSC : SynapseCommand
    {
        public enum Reason
        {
            NotAuthorized,
            NetworkError,
        }

        public Reason m_reason;

		public LoginFailedSC(Reason reason) : base()
        {
            m_reason = reason;
        }
    }
}
