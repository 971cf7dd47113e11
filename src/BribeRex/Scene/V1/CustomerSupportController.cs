/*
 * Shows a customer support panel with two outbound paths: a parent-gated link to the support web
 * page, and an age-gated attempt to open another app by deep link that falls back to a web link.
 * Gate results come back as callbacks handed to TransitionManager coroutines. m_leftApp is the
 * shared state: a pause sets it, and DeepLinkWaterfall reads it one second after opening the deep
 * link to tell whether the other app took focus. Close starts the Hide animation, and OnHidden
 * raises m_done and deactivates the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BribeRex.Utility.V1;
using CYDAVIK.Core.V1.AppData;

namespace BribeRex.Scene.V1
{
    public class CustomerSupportController : MonoBehaviour
    {
        public UnityEvent m_done;
        public ParentGateCodeController m_parentGateController;
        public AgeGateSwipe.V1.AgeGateSwipeController m_ageGateSwipeController;
        public Sprite m_backgroundAZ;

        /// <summary>
        /// True once the app has been paused; GoToDalneTia clears it before a deep-link attempt and
        /// DeepLinkWaterfall clears it after reading it, so each attempt counts only pauses during
        /// its own wait.
        /// </summary>
        private bool m_leftApp = false;
        private Animator m_animator;

        private void Awake()
        {
        }

        private void OnEnable()
        {
            // The Animator is fetched on every enable rather than in Awake; Close relies on this
            // having run before it sets the Hide trigger.
            m_animator = GetComponent<Animator>();
            m_animator.SetTrigger("Show");
            AnalyticsUtilities.AnalyticsPageEvent(
                "music video member::music video home::music video options::music video customer support",
                "music video member::music video home",
                "music video member",
                "music video member::music video home",
                "music video member::music video home::music video options",
                "music video member::music video home::music video options::music video customer support");
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // A pause while a deep link is being tried means the other app came to the front; a
            // resume sends the support page view again.
            if (pauseStatus)
                m_leftApp = true;
            if (pauseStatus == false)
            {
                //Application is coming back from background
                AnalyticsUtilities.AnalyticsPageEvent(
                "music video member::music video home::music video options::music video customer support",
                "music video member::music video home",
                "music video member",
                "music video member::music video home",
                "music video member::music video home::music video options",
                "music video member::music video home::music video options::music video customer support");
            }
        }

        // Use this for initialization
        void Start()
        {
        }

        private void Close()
        {
            m_animator.SetTrigger("Hide");
            AnalyticsUtilities.AnalyticsLinkEvent("music video:customer support:back");
        }

        private Sprite GetBackgroundImage()
        {
            return m_backgroundAZ;
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void OnCustomerSupport()
        {
            // The gate calls GoToCustomerSupport with its result; the link event below is logged
            // at tap time, whether or not the gate is passed.
            StartCoroutine(TransitionManager.DispatchParentGateCodeEvent(m_parentGateController, GoToCustomerSupport));

            AnalyticsUtilities.AnalyticsLinkEvent("music video:customer support:customer support");
        }

        void GoToCustomerSupport(ParentGateCodeController.Result result)
        {
            // Any result other than Ok opens nothing; the URL is AppData.ServerURI with the
            // support path and source query appended.
            if (result == ParentGateCodeController.Result.Ok)
            {
                Application.OpenURL(AppData.ServerURI + "/customer-support?src=musicvideosapp");
            }
        }

        public void OnDalneTiaLink()
        {
            // The age gate result goes to GoToDalneTia; the link and gate page events are logged
            // at once, before the gate is answered.
            StartCoroutine(TransitionManager.DispatchAgeGateSwipeEvent(m_ageGateSwipeController, GoToDalneTia));
            AnalyticsUtilities.AnalyticsLinkEvent("music video:customer support:dalnetia");
            AnalyticsUtilities.AnalyticsPageEvent(
                "music video member::music video member::music video home::music video member::music video home::music video options::music video parent gate swipe modal",
                "music video member::music video member::music video home",
                "music video member",
                "music video member::music video member::music video home",
                "music video member::music video member::music video home::music video member::music video home::music video options",
                "music video member::music video member::music video home::music video member::music video home::music video parent gate swipe modal");

        }

        void GoToDalneTia(AgeGateSwipe.V1.AgeGateSwipeController.Result result)
        {
            // Cleared before the waterfall starts so that a pause from before this attempt cannot
            // be read as the other app having opened.
            m_leftApp = false;
            if (result == AgeGateSwipe.V1.AgeGateSwipeController.Result.Ok)
            {
                StartCoroutine(DeepLinkWaterfall("exampleapp://app.example/launchAndroidApp", "https://app.example/launchAndroidApp"));
            }
            
        }

        public void OnBackButton()
        {
            Close();
        }

        public void OnHidden()
        {
            // Listeners run before the panel deactivates, so they still see it active; a null
            // event is skipped.
            if (m_done != null)
                m_done.Invoke();
            gameObject.SetActive(false);
        }

        //Private Methods

        IEnumerator DeepLinkWaterfall(string deepLink, string deferredLink)
        {

            //Try to launch the app using the deep link:
            Application.OpenURL(deepLink);

            //Wait one second and see if the app is foregrounded:
            yield return new WaitForSeconds(1);

            //If the app is rendered again, skip to the end:
            if (m_leftApp == true)
            {
                // The app lost focus during the wait, so the deep link is taken as handled; the
                // flag is reset for the next attempt.
                m_leftApp = false;

            }
            //If the app is still running at this point, the stuff is not on the device and deferred deep link should be activated:
            else
            {
                // No pause was seen within one second of scaled time, so the deep link is taken as
                // unhandled and the web link opens instead.
                Application.OpenURL(deferredLink);

            }

            yield break;

        }

        void OnApplicationPause()
        {
            m_leftApp = true;
        }

        /// <summary>
        /// Asks the Android package manager for a launch intent for a fixed package and starts it
        /// directly, opening the deferred link only when the lookup throws.
        /// </summary>
        void DeepLinkWaterfallAndroid(string deepLink, string deferredLink)
        {
            //Define the app package name:
            string appPackageName = "com.example.learningapp";

            //Grab the Unity AndroidManifest activity:
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            //Grab the Android package manager:
            AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

            //Ask if the app is installed:
            AndroidJavaObject launchIntent = null;

            try
            {
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", appPackageName);
            }

            catch (Exception)
            {
                // m_leftApp is reused here to record that the lookup threw, which sends the branch
                // below to the deferred link.
                m_leftApp = true;
            }


            //The described app is not installed or there was an error getting its status:
            if (m_leftApp == true)
            {
                //Start the external link path:
                Application.OpenURL(deferredLink);

            }

            //The described app is installed
            else
            {
                //Forcibly attach to and foreground the described Activity:
                currentActivity.Call("startActivity", launchIntent);

            }

        }
    }
}
