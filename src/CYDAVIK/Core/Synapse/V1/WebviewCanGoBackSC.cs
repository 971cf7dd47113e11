/*
 * Hands on the webview's back check: it goes back a page and returns false while its page can go back,
 * and returns true when the back key is the app's to handle.
 */
using System;

namespace CYDAVIK.Core.Synapse.V1
{
    public class WebviewCanGoBackSC : SynapseCommand
    {
        public Func<bool> m_isValidUnityBackButton;

        public WebviewCanGoBackSC(Func<bool> isValidUnityBackButton)
        {
            m_isValidUnityBackButton = isValidUnityBackButton;
        }
    }
}
