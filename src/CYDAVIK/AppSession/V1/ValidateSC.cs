/*
 * A command with no fields that makes AppSessionManager re-validate the in-memory session token
 * with the server.
 */
using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.AppSession.V1
{
    public class ValidateSC : SynapseCommand
    {
        public ValidateSC() { }
    }
}
