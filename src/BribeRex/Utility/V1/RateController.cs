/*
 * Shows a rate-the-app popup and reports the user's choice to a web service. Rating goes through
 * the parent gate first. On Ok the popup hides, the choice is posted, the store page opens and the
 * current app version is saved; on Cancel the popup acts as remind-me. Remind-me, which Close also
 * calls, hides the popup and saves a prompt date, while No saves the version and a no-thanks flag.
 * CallEndpoint wraps the choice with a timestamp, tracker cookie and user agent in a JSON argument
 * list and sends a ValidateSC command once a response arrives; it sends nothing when no resource
 * payload is loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

using CYDAVIK.DalneTia.Webview;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.AppSession.V1;

using CYDAVIK.WebServices.V1;
using Newtonsoft.Json;

namespace BribeRex.Utility.V1
{
    public class RateController : MonoBehaviour
    {
        /// <summary>
        /// Endpoint name passed to the web services wrapper; the command name inside the payload is
        /// "rateapp".
        /// </summary>
        private const string m_rateRespondEndpoint = "popup_response";

        // How the prompt came up and what was chosen, sent to CallEndpoint as "rated" and "noshow" when
        // the native review prompt was shown instead of this popup.
        public enum PromptType
        {
            Auto = 1
        }

        public enum SelectedRating
        {
            None
        }
        
        public UnityEvent m_done;
        public Scene.V1.ParentGateCodeController m_parentGateController;
        public AgeGateSwipe.V1.AgeGateSwipeController m_ageGateSwipeController;
        private Animator m_animator;

        void Awake()
        {
            TransitionManager.EnsureTransitionManager();
            // Cached in Awake because OnEnable uses it straight away.
            m_animator = GetComponent<Animator>();
        }

        void OnEnable()
        {
            m_animator.SetTrigger("Show");

            AnalyticsUtilities.AnalyticsPageEvent(
                "music video member::music video system message::music video informative::music video rate app modal",
                "<current page area>",
                "music video member",
                "music video member::music video system message",
                "music video member::music video system message::music video informative",
                "music video member::music video system message::music video informative::music video rate app modal"
            );


	     	AnalyticsUtilities.AnalyticsCustomEvent("@musicVideoApp:rateAppModal:android");

            AnalyticsUtilities.AnalyticsCustomEvent("@musicVideoApp:rateAppReady:android");
        }

        // Action callback from Unity
        public void Close()
        {
            OnRemindMe();
        }

        // Action callback from Unity
        public void OnRate()
        {
            AnalyticsUtilities.AnalyticsLinkEvent("music video:rate app modal:rate five stars:android");
            // Rate runs only after the gate finishes, and receives its result.
            StartCoroutine(TransitionManager.DispatchParentGateCodeEvent(m_parentGateController, Rate));
        }

        private void Rate(Scene.V1.ParentGateCodeController.Result result)
        {
            if (result == Scene.V1.ParentGateCodeController.Result.Ok)
            {
                // Rated
                m_animator.SetTrigger("Hide");
                // Sends 1, 1, marking the app as rated and the prompt as not to show again.
                CallEndpoint(1, 1);

                string url = AppData.MarketURI;
                Debug.Log("RateController: Opening URL: " + url);
                Application.OpenURL(url); 

                string currentAppVersion = AppData.AppVersion;
                SaveData.SetRatingVersion(currentAppVersion);
            }
            else
            {
                OnRemindMe();
            }
        }
        
        // Action callback from Unity to close the popup and remind the user to rate later.
        public void OnRemindMe()
        {
            m_animator.SetTrigger("Hide");

            // Sends 0, 0, marking the app as not rated and the prompt as allowed to show again.
            CallEndpoint(0, 0);

            // Set rating prompt date
            SaveData.SetRatingPromptDate();
        }

        // Action callback from Unity
        public void OnNo()
        {
            string currentAppVersion = AppData.AppVersion;

            // Rating popup shown and declined.
            CallEndpoint(0, 1);

            // Saves both the version and the no-thanks flag, whereas remind-me saves only the
            // prompt date.
            SaveData.SetRatingVersion(currentAppVersion);
            SaveData.SetRatingPromptNoThanks();

            m_animator.SetTrigger("Hide");
        }

        // Action callback from Unity
        public void OnHidden() {
            if (m_done != null) {
                m_done.Invoke();
            }
            gameObject.SetActive(false);
        }
        
        // Needs to call the rateapp endpoint:
        // 1 - When the user asks to rate the app - rate: 1, noshow: 1
        // 2 - When the user does not wish to rate the app - rate: 0, noshow: 1
        // 3 - When the user asks to be reminded later - rate: 0, noshow: 0
        public static void CallEndpoint(int rated, int noshow){

            // Without a loaded payload there is no tracker cookie, so nothing is sent and no
            // ValidateSC follows.
            if (WebServicesWrapper.instance.resourcePayload != null)
            {
                string trackerCookie = WebServicesWrapper.instance.resourcePayload.m_trackerCookie.m_value;
                string userAgent = UnityWebviewController.instance.userAgent;
                // A two-element array, the command name followed by a parameter map, which is
                // serialized to JSON and sent as the single form field "arguments"; e.g. rated 1
                // and noshow 1 give ["rateapp",{"timestamp":"…","rated":1,"noshow":1,…}].
                object[] args = { "rateapp", 
                    new Dictionary<string, object> { 
                        {"timestamp", GetTimeStamp()}, 
                        {"rated", rated},
                        {"noshow", noshow},
                        {"tracker_cookie", trackerCookie},
                        {"user_agent", userAgent}
                    }
                };
                
                string jsonString = JsonConvert.SerializeObject(args);
                Dictionary<string, string> arguments = new Dictionary<string, string>();
                arguments.Add("arguments", jsonString);
                
                WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<System.Object>>(m_rateRespondEndpoint, 
                                                                                                      arguments,  
                                                                                                        (CYDAVIKWebServicesResponse<System.Object> obj) => {  
                            
                            Debug.Log("RateAppPopup: Response from endpoint is: " + JsonConvert.SerializeObject(obj)); 
                            
                            // Sent for any response, whatever its content.
                            Transmitter.instance.Send(new ValidateSC()); 
                        }
                );
            }
        }
        
        public static string GetTimeStamp()
        {
            // Whole Unix seconds as a string, taken from the UTC clock.
            return ((int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds).ToString();
        }
    }
}
