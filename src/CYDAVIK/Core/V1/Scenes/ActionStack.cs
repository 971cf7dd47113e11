/*
 * The navigation history SceneLoader keeps beside itself: every stacked navigation records the
 * scene it left (m_lastScene with its parameters), and a stack-reset scene empties the history.
 * The back key, when no popup takes it, returns to the last recorded scene without stacking it
 * again; with the history empty it sends ActionStackIsEmptySC instead. A webview page that can go back
 * (WebviewCanGoBackSC's check) takes the back key first.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CYDAVIK.AppSession.V1;
using CYDAVIK.Core.Synapse.V1;
using UnityEngine;

namespace CYDAVIK.Core.V1.Scenes
{
    public class ActionStack : MonoBehaviour,
        ISynapseListener<LoadSceneSC>,
        ISynapseListener<PopupInstantiatedSC>,
        ISynapseListener<PopupsDestroyedSC>,
        ISynapseListener<NativeBackButtonPressedSC>,
        ISynapseListener<WebviewCanGoBackSC>
    {
        private readonly Stack<LoadSceneSC> m_stack = new Stack<LoadSceneSC>();
        private System.Func<bool> m_isValidUnityBackButton;

        /// <summary>
        /// Whether a popup window was open at the last popup command: the back press that closes the last
        /// window reaches this stack before its PopupsDestroyedSC does, so that press does not also go back.
        /// </summary>
        private bool m_popupOpen;

        public void ClearActionStack()
        {
            m_stack.Clear();
        }

        /// <summary>
        /// Runs after SceneLoader has handled the request, which fills m_lastScene only for a stacked
        /// navigation it accepted.
        /// </summary>
        public void HandleSC(LoadSceneSC command)
        {
            if (SceneLoader.instance != null && SceneLoader.instance.IsSceneInResetScenes(command.m_scene))
            {
                ClearActionStack();
            }
            else if (!command.m_doNotStack && !string.IsNullOrEmpty(command.m_lastScene))
            {
                // A page is kept without the size parameters UnityWebviewController adds to every page
                // it loads.
                m_stack.Push(new LoadSceneSC(Regex.Replace(command.m_lastScene, "[?&]contentWidth=.*", ""), command.m_lastParameters, true));
            }
        }

        public void HandleSC(PopupInstantiatedSC command)
        {
            m_popupOpen = WindowsManager.instance != null && WindowsManager.instance.IsThereAnyPopupOpen;
        }

        public void HandleSC(PopupsDestroyedSC command)
        {
            m_popupOpen = WindowsManager.instance != null && WindowsManager.instance.IsThereAnyPopupOpen;
        }

        public void HandleSC(WebviewCanGoBackSC command)
        {
            m_isValidUnityBackButton = command.m_isValidUnityBackButton;
        }

        public void HandleSC(NativeBackButtonPressedSC command)
        {
            if (WindowsManager.instance != null && WindowsManager.instance.IsThereAnyPopupOpen || m_popupOpen)
            {
                return;
            }
            if (m_isValidUnityBackButton != null && !m_isValidUnityBackButton())
            {
                return;
            }
            if (m_stack.Count == 0)
            {
                Transmitter.instance.Send(new ActionStackIsEmptySC());
                return;
            }
            Transmitter.instance.Send(m_stack.Pop());
        }
    }
}
