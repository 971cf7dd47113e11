/*
 * A command with no fields that AppSessionManager both sends and handles to clear the session.
 */
using CYDAVIK.Core.Synapse.V1;
using UnityEngine;

namespace CYDAVIK.AppSession.V1
{
    public class LogoutSC : SynapseCommand
    {
        public interface IListener : ISynapseListener<LogoutSC> { }

        public LogoutSC() { }
    }
}
