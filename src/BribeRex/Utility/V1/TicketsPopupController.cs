/*
 * Drives a popup that fills a text template with the active user's ticket count and plays Show and
 * Hide animator triggers. Enabling the object formats the text. Closing triggers Hide and logs
 * analytics, and the animation then calls OnHidden, which fires m_done and deactivates the object.
 * The link button builds a scene deep link message and hands it to LinkoutController. The callback
 * it passes runs the swipe gate coroutine and opens the market page only on an Ok result.
 * OnApplicationPause and both waterfall helpers share the m_leftApp flag.
 */
using System.Collections;
using System.Collections.Generic;
using BribeRex.AgeGateSwipe.V1;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using CYDAVIK.Deeplink.V1;

namespace BribeRex.Utility.V1
{
    [RequireComponent(typeof(Animator))]
    public class TicketsPopupController : MonoBehaviour
    {
        ///////////////////////////////////////
        #region public member data.
        public Text           m_text;
        public UnityEvent     m_done;  // done with popup.
        public AgeGateSwipeController m_ageGateSwipeController;
        #endregion


        ///////////////////////////////////////
        #region private member data.
        bool m_leftApp;
        Animator m_animator;
        string m_textFormat;
        #endregion


        ///////////////////////////////////////
        #region Unity methods

        protected void Awake()
        {
            TransitionManager.EnsureTransitionManager();
            // The label's initial text is kept as the format string, so every Show rebuilds the
            // text from this template and never from its own earlier output.
            m_textFormat = m_text.text;
            m_animator = GetComponent<Animator>();
        }

        protected void OnEnable ()
        {
            Show();
        }

        #endregion


        ///////////////////////////////////////
        #region public methods.

        /// <summary>
        /// Show this popup. Don't forget to hookup the UI.Button onClick for hisngs to this method.
        /// </summary>
        public void Show()
        {
            // The formatted ticket count fills the {0} slot of the template captured in Awake.
            m_text.text = string.Format(m_textFormat, Utilities.FormatNumber(SaveData.activeUser.ticketCount));

            // animate to show.
            if (m_animator != null)
            {
                m_animator.SetTrigger("Show");
            }
        }


        // called by UI.Button, etc.
        public void OnGoToDalneTia()
        {

            AnalyticsUtilities.AnalyticsLinkEvent ("music video:tickets modal:go to dalnetia");
                      
            // open deep link to "mall".
            CYDAVIK.Deeplink.V1.LoadSceneDeeplinkMessage newMessage = new LoadSceneDeeplinkMessage("ShoppingPlaza");
            
            // The deep link string is handed on to OpenParentGateAndMarketPage, which is the step
            // that shows the parent gate.
            LinkoutController.SendDeepLinkMessageWithParentGate(
                "learningapp.example", 
                OpenParentGateAndMarketPage,
                newMessage);
        }

        public void OpenParentGateAndMarketPage(string deepLink)
        {
            // The coroutine runs on this MonoBehaviour, so it stops if the popup is deactivated
            // while the gate is still open.
            StartCoroutine(
                TransitionManager.DispatchAgeGateSwipeEvent(
                    m_ageGateSwipeController,
                    (AgeGateSwipeController.Result result) => GoToMarketPage(result, deepLink)));
        }

        void GoToMarketPage(AgeGateSwipeController.Result result, string deepLink)
        {
            // Any result other than Ok leaves the user in the app and opens nothing.
            if (result == AgeGateSwipeController.Result.Ok)
            {
                DeepLinkMessenger.OpenMarketPage(deepLink);
            }
        }
        // called by UI.Button, etc.
        public void OnClose(){
            // animate off.
            m_animator.SetTrigger("Hide");

            // analytics.
            AnalyticsUtilities.AnalyticsLinkEvent ("music video:tickets modal:close:x button");
        AnalyticsUtilities.AnalyticsPageEvent(
                "music video member::music video home::music video home::music video home",
                "music video member::music video home",
                "music video member",
                "music video member::music video home",
                "music video member::music video home::music video home", 
                "music video member::music video home::music video home::music video home"
            );
        }   // call by Show/Hide animation.
        public void OnHidden(){
            // invoke m_done event.
            if(m_done != null){
                // Listeners run while the popup is still active, before it is switched off below.
                m_done.Invoke();
            }

            // bye bye.
            gameObject.SetActive(false);
        }

        #endregion

        #region deep link waterfall
        /// <summary>
        /// Opens deepLink and waits one second. If a pause set m_leftApp during that time, the flag
        /// is cleared and nothing more happens. Otherwise deferredLink is opened as the fallback.
        /// </summary>
        IEnumerator DeepLinkWaterfall(string deepLink, string deferredLink) {
            Application.OpenURL(deepLink);

            yield return new WaitForSeconds(1.0f);

            if(m_leftApp) {
                m_leftApp = false;
            } else {
                Application.OpenURL(deferredLink);
            }
        }

        void OnApplicationPause() {
            // Any pause sets the flag that DeepLinkWaterfall reads after its wait.
            m_leftApp = true;
        }

        void DeepLinkWaterfallAndroid(string deepLink, string deferredLink) {
            string packageName = "com.example.learningapp";
            
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject launchIntent = null;

            try {
                // If this call throws, m_leftApp is set, and the branch below opens deferredLink
                // instead of starting the activity.
                launchIntent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
            }
            catch (System.Exception) {
                m_leftApp = true;
            }

            if(m_leftApp) {
                Application.OpenURL(deferredLink);
            } else {
                currentActivity.Call("startActivity", launchIntent);
            }
        }
        #endregion
    }
}
