/*
 * A command with no fields that makes AppSessionManager validate the token and hash saved in
 * PlayerPrefs.
 */
using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.AppSession.V1
{
    public class RestoreSessionSC : SynapseCommand
    {
        public RestoreSessionSC() { }
    }
}
