/*
 * Sends named in-app events to a remote activities endpoint as form posts. Callers use the static
 * entry points, which all route through the one component instance registered in Awake, so Awake
 * must have run before any of them. LogEvent takes a JSON-serialized event; LogLaunchAndInstall
 * builds launch and first-install events itself and passes them through LogEvent.
 * SendEventWithParameters drops any name not in the event map, translates the rest, adds app
 * version, bundle id, advertising id and a timestamp, and starts a coroutine that only logs the
 * response.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Newtonsoft.Json;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.UI.V1;
using CYDAVIK.DalneTia.Webview;

namespace CYDAVIK.DalneTia.Facebook {

    public class FacebookManager : MonoBehaviour {

        const string VERSION_API = "v2.1";
        /// <summary>
        /// PlayerPrefs key that holds 1 once the install event has been queued; a missing key reads
        /// as 0.
        /// </summary>
        const string APP_INSTALL_FLAG = "app_install_player_pref";

        /// <summary>
        /// Set by the first component to reach Awake; every static entry point calls through it.
        /// </summary>
        public static FacebookManager instance;

        /// <summary>
        /// Keys are the names callers pass in; values are what is sent as _eventName. Lookup is
        /// case-sensitive, so "activatedApp" is rejected.
        /// </summary>
        public static Dictionary<string, string> m_facebookEventMap = new Dictionary<string, string>() {
            { "AchievedLevel", "fb_mobile_level_achieved" },
            { "ActivatedApp", "fb_mobile_activate_app" },
            { "InstalledApp", "fb_mobile_first_app_launch" },
            { "AddedPaymentInfo", "fb_mobile_add_payment_info" },
            { "AddedToCart", "fb_mobile_add_to_cart" },
            { "AddedToWishlist", "fb_mobile_add_to_wishlist" },
            { "CompletedRegistration", "fb_mobile_complete_registration" },
            { "CompletedTutorial", "fb_mobile_tutorial_completion" },
            { "InitiatedCheckout", "fb_mobile_initiated_checkout" },
            { "Purchased", "fb_mobile_purchase" },
            { "Rated", "fb_mobile_rate" },
            { "Searched", "fb_mobile_search" },
            { "SpentCredits", "fb_mobile_spent_credits" },
            { "UnlockedAchievement", "fb_mobile_achievement_unlocked" },
            { "ViewedContent", "fb_mobile_content_view" }
        };

        void Awake() {
            if (instance != null && instance != this) {
                Debug.LogWarning("FacebookManager already exists on game-object " + instance.gameObject.name +
                    ". Deleting redundant FacebookManager on game-object " + this.gameObject.name);
                // Destroy(this) removes only this component, so the duplicate's GameObject stays
                // in the scene.
                Destroy(this);
                return;
            }
            Debug.Log("FacebookManager: Instanced.");
            instance = this;
        }

        /// <summary>
        /// A JSON "null" deserializes to null and is rejected here, while malformed JSON throws
        /// from JsonConvert instead. A missing m_valueToSum is sent as 0.
        /// </summary>
        public static void LogEvent(string inSerializedFBEvent) {
            Debug.Log("FacebookManager: About to LogEvent: " + inSerializedFBEvent);
            FacebookLogEventActivity inFacebookActivity = JsonConvert.DeserializeObject<FacebookLogEventActivity>(inSerializedFBEvent);
            if (inFacebookActivity == null) {
                Debug.LogError("FacebookManager: Event input is invalid.");
                return;
            }
            instance.SendEventWithParameters(
                inFacebookActivity.m_eventName,
                inFacebookActivity.m_valueToSum != null ? (float)inFacebookActivity.m_valueToSum : 0,
                inFacebookActivity.m_parameters
            );
        }

        public static void LogEventOnlyName(string inName) {
            Debug.Log("FacebookManager: About to LogEventOnlyName: " + inName);
            instance.SendEventWithParameters(inName, 0, null);
        }

        /// <summary>
        /// The launch event is sent on every call. The install event reuses the same object with
        /// only the name changed, and is sent only while the flag reads 0.
        /// </summary>
        public static void LogLaunchAndInstall() {
            FacebookLogEventActivity inFacebookActivity = new FacebookLogEventActivity();
            inFacebookActivity.m_eventName = "ActivatedApp";
            inFacebookActivity.m_valueToSum = 0;
            inFacebookActivity.m_parameters = null;
            LogEvent(JsonConvert.SerializeObject(inFacebookActivity));
            Debug.Log("FacebookManager: Facebook event logged for app-launch.");

            int logged = PlayerPrefs.GetInt(APP_INSTALL_FLAG);
            if (logged == 0) {
                inFacebookActivity.m_eventName = "InstalledApp";
                LogEvent(JsonConvert.SerializeObject(inFacebookActivity));
                Debug.Log("FacebookManager: Facebook event logged for app-install.");
                // The flag is set once the request is started, not once it succeeds, so an install
                // post that fails is not sent again on a later launch.
                PlayerPrefs.SetInt(APP_INSTALL_FLAG, 1);
            }
        }

        private void SendEventWithParameters(string inEventName, float inValueToSum, Dictionary<string, object> inParams) {
            // Unknown names are dropped here, before any form or request is built.
            if (!m_facebookEventMap.ContainsKey(inEventName)) {
                Debug.LogError("FacebookManager: Unrecognised facebook event: " + inEventName + "\nNot sending this event.");
                return;
            }
            WWWForm inform = new WWWForm();
            inform.AddField("event", "CUSTOM_APP_EVENTS");
            inform.AddField("bundle_version", AppData.AppVersion);
            inform.AddField("bundle_id", AppData.StoreID[AppData.Store]);
            inform.AddField("application_tracking_enabled", "1");
            inform.AddField("advertiser_tracking_enabled", "1");

            string adID = string.Empty;
            adID = LoadingIndicatorHandler.instance.m_advertisingID;
            Debug.Log("FacebookManager: Advertising-ID is: " + adID);
            inform.AddField("advertiser_id", adID);

            Dictionary<string, string> eventParams = new Dictionary<string, string>();
            eventParams.Add("_eventName", m_facebookEventMap[inEventName]);
            eventParams.Add("_valueToSum", inValueToSum.ToString());
            // Example: 1,700,000,000.6 seconds since the epoch becomes _logTime "1700000001",
            // because Convert.ToInt32 rounds instead of truncating.
            DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            double unixTime = (DateTime.UtcNow - epoch).TotalSeconds;
            eventParams.Add("_logTime", Convert.ToInt32(unixTime).ToString());
            eventParams.Add("_appVersion", AppData.AppVersion);
            if (inParams != null) {
                // Custom keys must not repeat _eventName, _valueToSum, _logTime or _appVersion,
                // since Dictionary.Add throws on a duplicate key.
                foreach (var kvp in inParams) {
                    eventParams.Add(kvp.Key, kvp.Value.ToString());
                }
            }

            Debug.Log("FacebookManager: Current eventParams is:\n" + JsonConvert.SerializeObject(new Dictionary<string, string>[] { eventParams }));
            // Wrapping the parameters in a one-element array makes custom_events a JSON array that
            // holds a single object.
            inform.AddField("custom_events", JsonConvert.SerializeObject(new Dictionary<string, string>[] { eventParams }));
            // Starts from the form's own headers so its content type is kept, and overrides only
            // User-Agent with the webview's value.
            Dictionary<string, string> headers = inform.headers;
            headers["User-Agent"] = UnityWebviewController.instance.userAgent;

            string eventURL = "https://graph.facebook.com/" + VERSION_API + "/" + AppData.FacebookAppID + "/activities";
            WWW result = new WWW(eventURL, inform.data, headers);
            StartCoroutine(ReceiveFBRequest(result));
        }

        /// <summary>
        /// Yielding on the WWW resumes the coroutine once the request finishes. A null error counts
        /// as success, and both outcomes are only logged.
        /// </summary>
        private IEnumerator ReceiveFBRequest(WWW www) {
            yield return www;
            if (www.error == null) {
                Debug.Log("FacebookManager: Request sent successfully. " + www.text);
            }
            else {
                Debug.Log("FacebookManager: Request returned with error: " + www.error);
            }
        }
    }
}
