/*
 * A command with no fields; AppSessionManager handles it by opening the end-session confirmation
 * popup.
 */
using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.AppSession.V1
{
    public class ActionStackIsEmptySC : SynapseCommand
    {
        #region -- Life cycle -----------------------------------------------------
        public ActionStackIsEmptySC()
        {

        }

        #endregion -- /Life cycle --------------------------------------
    }
}
