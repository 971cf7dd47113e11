/*
 * Command object that carries a success callback, a failure callback that takes a message string,
 * and an optional URL that defaults to empty.
 */
using System;

namespace CYDAVIK.Core.Synapse.V1
{
    public class CheckConnectivitySC : SynapseCommand
    {
        public Action m_success;
        public Action<string> m_fail;
        public string m_url;

        /// <summary>
        /// Constructor
        /// </summary>
        public CheckConnectivitySC(Action SuccessCallback, Action<string> ErrorCallback, string url = "")
        {
            m_success = SuccessCallback;
            m_fail = ErrorCallback;
            m_url = url;
        }
    }
}
