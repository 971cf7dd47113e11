/*
 * Drives the login screen. Awake picks the landscape or portrait login module, age gate and parent
 * gate according to whether the device is a tablet, activates only that layout and records page
 * analytics. On phones it first clears every autorotation flag, then one frame into Start allows
 * portrait only and keeps assigning portrait until it sticks. As a synapse listener it receives
 * LoginRequestCompleteSC, passes the result to the active login module, opens the matching dialog
 * or scene and reports every non-success result to analytics. Legal and support links pass through
 * the parent gate first, and the unsupported-account path tries a deep link before falling back to
 * a web link.
 */
using CYDAVIK.Analytics.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.Core.V1.Settings;
using CYDAVIK.WebServices.Authentication;
using CYDAVIK.WebServices.V1;
using BribeRex.AgeGateSwipe.V1;
using BribeRex.Scene.V1;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BribeRex.Utility.V1
{
    public class LoginPageController : MonoBehaviour, ISynapseListener<LoginRequestCompleteSC>
    {

        public LoginModule m_landscape;
        public LoginModule m_portrait;

        public GameObject m_forgotPasswordLandscape;
        public GameObject m_forgotPasswordPortrait;
        public BasicDialogController m_forgotPasswordSentDialog;
        public BasicDialogController m_offline;
        public BasicDialogController m_unsupportedAccount;
        public AgeGateSwipeController m_ageGateSwipeControllerLandscape;
        public ParentGateCodeController m_parentGateLandscape;
        public AgeGateSwipeController m_ageGateSwipeControllerPortrait;
        public ParentGateCodeController m_parentGatePortrait;

        /// <summary>
        /// The active gate and module chosen in Awake. Every later handler uses these, so they are
        /// null until Awake has run.
        /// </summary>
        protected AgeGateSwipeController m_ageGateSwipeController;
        protected ParentGateCodeController m_parentGate;
        protected LoginModule m_loginModule;

        /// <summary>
        /// Fixed in Awake. It also decides which forgot-password panel OnForgotPassword shows.
        /// </summary>
        protected bool m_tablet = false;

        /// <summary>
        /// Set by OnApplicationPause and read by DeepLinkWaterfall to tell whether opening the deep
        /// link took the user out of the app.
        /// </summary>
        private bool m_leftApp = false;

        private void Awake()
        {
            TransitionManager.EnsureTransitionManager();

            AnalyticsTranslator.instance.SetWebviewHidden(true);
            // The orientation code below calls GetDeviceType again and tests for PHONE rather than
            // reusing m_tablet. A type that is neither TABLET nor PHONE therefore gets the
            // portrait layout but no orientation changes.
            HandheldType device = QualityManager.GetDeviceType();
            m_tablet = (device == HandheldType.TABLET);
            Debug.Log("Handheld Type: " + device.ToString());
            Debug.Log("Is Tablet: " + m_tablet.ToString());
            if (m_tablet)
            {
                m_landscape.gameObject.SetActive(true);
                m_portrait.gameObject.SetActive(false);
                m_ageGateSwipeController = m_ageGateSwipeControllerLandscape;
                m_parentGate = m_parentGateLandscape;
                m_loginModule = m_landscape;
            }
            else
            {
                m_landscape.gameObject.SetActive(false);
                m_portrait.gameObject.SetActive(true);
                m_ageGateSwipeController = m_ageGateSwipeControllerPortrait;
                m_parentGate = m_parentGatePortrait;
                m_loginModule = m_portrait;
            }

            AnalyticsUtilities.AnalyticsPageEvent("music video non-member::music video login::music video login::music video login main",
                                                  "music video non-member::music video login",
                                                  "music video non-member",
                                                  "music video non-member::music video login",
                                                  "music video non-member::music video login::music video login",
                                                  "music video non-member::music video login::music video login::music video login main"); 
            AnalyticsUtilities.AnalyticsCustomEvent("@login:loginPage", null);

            // Every autorotation target is cleared here. The one-frame-later step in Start then
            // re-enables portrait only.
            if (QualityManager.GetDeviceType() == HandheldType.PHONE)
            {
                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = false;
                Screen.autorotateToPortrait = false;
                Screen.autorotateToPortraitUpsideDown = false;
                Screen.orientation = ScreenOrientation.AutoRotation;
            }
        }

        protected IEnumerator Start()
        {
            // Waits one frame so the portrait setup runs after Awake's lockdown has taken effect.
            yield return null;

            if (QualityManager.GetDeviceType() == HandheldType.PHONE)
            {
                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = false;
                Screen.autorotateToPortrait = true;
                Screen.autorotateToPortraitUpsideDown = false;

                StartCoroutine(SetToPortrait());
            }
        }

        private IEnumerator SetToPortrait()
        {
            // Reassigns every frame until Screen.orientation reports Portrait. If it never does,
            // the coroutine keeps running for the life of this component.
            while (Screen.orientation != ScreenOrientation.Portrait)
            {
                Screen.orientation = ScreenOrientation.Portrait;

                yield return null;
            }
        }

        public void OnBack()
        {
            ConstellationConnectivityManager.Instance.CheckConnectionAndLoadScene("NonMemberHomePage");
        }

        public void OnLearnMore()
        {
            // With no network the tap does nothing. Otherwise the age gate runs first and calls
            // GoToLearnMore with its result.
            if (ConstellationConnectivityManager.Instance.IsNetworkConnected())
            {
                StartCoroutine(TransitionManager.DispatchAgeGateSwipeEvent(m_ageGateSwipeController, GoToLearnMore));
            }
        }
        
        private void GoToLearnMore(AgeGateSwipeController.Result result)
        {
            if (result == AgeGateSwipeController.Result.Ok)
            {
                // Any gate result other than Ok leaves the user on the login page.
                Transmitter.instance.Send(new LoadSceneSC("SubscriptionPage", null, false));
            }
        }

        public void OnForgotPassword()
        {
            AnalyticsUtilities.AnalyticsLinkEvent("music video:login:forgot password");

            if (m_tablet)
            {
                m_forgotPasswordLandscape.SetActive(true);
            }
            else
            {
                m_forgotPasswordPortrait.SetActive(true);
            }
        }

        public void OnForgotPasswordSend()
        {
            // Only shows the confirmation dialog; no request is sent from here.
            m_forgotPasswordSentDialog.gameObject.SetActive(true);
        }

        public void HandleSC(LoginRequestCompleteSC command)
        {
            AnalyticsUtilities.AnalyticsLinkEvent("music video:login:log in");

            // fail starts true, so any result other than Success, including one with no branch
            // below, is reported as a failure. errorCode keeps its default unless a branch
            // overrides it.
            bool fail = true;
            string errorCode = "unknown error code";

            if (command.result == LoginRequestCompleteSC.Result.Success)
            {
                // On success the module is told first, then analytics, and fail is cleared so no
                // failure event follows.
                m_loginModule.ProcessLoginSuccess();
                AnalyticsUtilities.AnalyticsCustomEvent("@login:success", null);
                SceneMain.Show(false);
                fail = false;
            }
            else if (command.result == LoginRequestCompleteSC.Result.NetworkError)
            {
                m_loginModule.ProcessLoginFailure(command.result);
                // A network error also opens the offline dialog. A NotAuthorized result only
                // informs the module.
                m_offline.gameObject.SetActive(true);
                errorCode = "server connectivity";
            }
            else if (command.result == LoginRequestCompleteSC.Result.NotAuthorized)
            {
                m_loginModule.ProcessLoginFailure(command.result);
                errorCode = "invalid password";
            }
            else if (command.result == LoginRequestCompleteSC.Result.UnsupportedAccount)
            {
                m_loginModule.ProcessLoginFailure(command.result);
                m_unsupportedAccount.gameObject.SetActive(true);
                errorCode = "unknown error code";
            }
            else if (command.result == LoginRequestCompleteSC.Result.Renew)
            {
                m_loginModule.ProcessLoginFailure(command.result);
                // A Renew result hands off to the renewal scene through the connectivity check
                // instead of showing a dialog.
                ConstellationConnectivityManager.Instance.CheckConnectionAndLoadScene("LOCATION_RENEW_SUBSCRIPTION");
                errorCode = "unknown error code";
            }

            if (fail)
            {
                // The reason is serialised to a JSON string and nested under "kvp". For example,
                // NotAuthorized sends kvp = {"loginFailReason":"invalid password"}.
                Dictionary<string, string> failureKVP = new Dictionary<string, string>();
                failureKVP.Add("loginFailReason", errorCode);
                string failureJSON = JsonConvert.SerializeObject(failureKVP);
                Dictionary<string, string> failureToSend = new Dictionary<string, string>();
                failureToSend.Add("kvp", failureJSON);
                AnalyticsUtilities.AnalyticsCustomEvent("@login:fail", failureToSend);
            }
        }

        public void OnTermsAndConditions()
        {
            AnalyticsUtilities.AnalyticsLinkEvent("music video:login:terms and conditions ");
            StartCoroutine(TransitionManager.DispatchParentGateCodeEvent(m_parentGate, OnTermsAndConditionsParentGate));
        }

        public void OnPrivacyPolicy()
        {
            AnalyticsUtilities.AnalyticsLinkEvent("music video:login:privacy policy");
            StartCoroutine(TransitionManager.DispatchParentGateCodeEvent(m_parentGate, OnPrivacyPolicyParentGate));
        }

        public void OnCustomerSupport()
        {
            AnalyticsUtilities.AnalyticsLinkEvent("music video:login:customer support");
            StartCoroutine(TransitionManager.DispatchParentGateCodeEvent(m_parentGate, OnCustomerSupportParentGate));
        }

        public void OnUnsupportedAccount()
        {
            // Reads the result the dialog has already recorded, so this is meant to run when the
            // dialog closes. Only Accept continues to the parent gate.
            if (m_unsupportedAccount.result == BasicDialogController.Result.Accept)
            {
                StartCoroutine(TransitionManager.DispatchParentGateCodeEvent(m_parentGate, OnUnsupportedAccountParentGate));
            }
        }

        protected void OnTermsAndConditionsParentGate(ParentGateCodeController.Result result)
        {
            if (result == ParentGateCodeController.Result.Ok)
            {
                // Each parent-gate callback opens a path under AppData.ServerURI only when the
                // gate returns Ok. Any other result does nothing.
                Application.OpenURL(AppData.ServerURI + "/tandc");
            }
        }

        protected void OnPrivacyPolicyParentGate(ParentGateCodeController.Result result)
        {
            if (result == ParentGateCodeController.Result.Ok)
            {
                Application.OpenURL(AppData.ServerURI + "/privacy");
            }
        }

        protected void OnCustomerSupportParentGate(ParentGateCodeController.Result result)
        {
            if (result == ParentGateCodeController.Result.Ok)
            {
                Application.OpenURL(AppData.ServerURI + "/customer-support?src=musicvideosapp");
            }
        }
        
        protected void OnUnsupportedAccountParentGate(ParentGateCodeController.Result result)
        {
            if (result == ParentGateCodeController.Result.Ok)
            {
                // The custom-scheme deep link is tried first, and the https link serves as the
                // fallback.
                StartCoroutine(DeepLinkWaterfall("cydavik://learning.example/launchAndroidLearningApp", "https://learning.example/launchAndroidLearningApp"));
            }
        }

        private IEnumerator DeepLinkWaterfall(string deepLink, string deferredLink)
        {
            // Cleared before opening so a pause from earlier cannot suppress the fallback.
            m_leftApp = false;
            Application.OpenURL(deepLink);

            // If the app was paused within this one-second window, the deep link is taken to have
            // opened, and the fallback is skipped.
            yield return new WaitForSeconds(1f);

            if (m_leftApp)
            {
                m_leftApp = false;

                yield break;
            }

            Application.OpenURL(deferredLink);
        }

        private void OnApplicationPause()
        {
            // Any call sets the flag, whether the app is pausing or resuming.
            m_leftApp = true;
        }
    }
}
