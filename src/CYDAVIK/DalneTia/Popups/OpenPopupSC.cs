/*
 * Asks for the popup named by a key (POPUP_OFFLINE_WARNING, POPUP_END_SESSION_CONFIRM, ...), or by
 * a navigation target that named no scene; PopupsController opens it.
 */
using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.DalneTia.Popups
{
    public class OpenPopupSC : SynapseCommand
    {
        public string m_popupKey;

        public OpenPopupSC(string popupKey)
        {
            m_popupKey = popupKey;
        }
    }
}
