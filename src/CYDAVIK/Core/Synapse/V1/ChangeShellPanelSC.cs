/*
 * Shows or hides the native shell panel around the web pages: hidden on logout, shown once a
 * validated session has found its page.
 */
namespace CYDAVIK.Core.Synapse.V1
{
    public class ChangeShellPanelSC : SynapseCommand
    {
        public bool m_show;

        public ChangeShellPanelSC(bool show)
        {
            m_show = show;
        }
    }
}
