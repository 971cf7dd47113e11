/*
 * Sends audio state to the page by building calls to the page's WebviewToSiteAudioMessage function
 * and running them through the shared webview held by UnityWebviewController. It also posts an
 * in-app purchase receipt to the server's process_purchase.php. It then reads the JSON reply in a
 * coroutine, which starts on this MonoBehaviour. A successful reply can pass attribution ids and
 * events on to the app call parser or Adjust. It then either loads a scene or starts a login with
 * credentials returned by the server, with the scene taking precedence.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using CYDAVIK.Adjust.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.UI.V1;
using CYDAVIK.WebServices.V1;
using Newtonsoft.Json;
using UnityEngine;

namespace CYDAVIK.DalneTia.Webview.Components
{
    /// <summary>
    /// Handles all event dispatching from Unity to the Webview.
    /// 
    /// All events from Unity, to the website, run through this script.
    /// </summary>
    public class WebviewEventDispatcher : MonoBehaviour
    {
        /// <summary>
        /// Shape of the purchase server's reply. Every flag is a string, so success is matched
        /// against the exact text "TRUE".
        /// </summary>
        private class iap_site_response : SiteToUnityCall
        {
            [JsonProperty("success")]
            public string success;
            [JsonProperty("error")]
            public string error;
            [JsonProperty("goto")]
            public string go_to;
            [JsonProperty("facebookLogEvent")]
            public string m_facebookLogEvent;
            [JsonProperty("logAdjustEvent")]
            public string m_logAdjustEvent;
            [JsonProperty("setAppsFlyerCustomerID")]
            public string m_appsflyerCustomerID;
            [JsonProperty("trackAppsFlyerEventWithParameters")]
            public string m_trackAppsflyerEvent;
            [JsonProperty("login")]
            public iap_site_response_loginCred m_loginCreds;
        }

        /// <summary>
        /// Nested "login" object; it is only acted on when both email and password are non-empty.
        /// </summary>
        private class iap_site_response_loginCred
        {
            [JsonProperty("email")]
            public string m_email;
            [JsonProperty("password")]
            public string m_password;
        }

        /// <summary>
        /// Shape of the receipt string passed to SendIAPGetRequest, read from its "Payload" and
        /// "TransactionID" keys.
        /// </summary>
        private class iap_purchaseJSON : SiteToUnityCall
        {
            [JsonProperty("Payload")]
            public string payload;
            [JsonProperty("TransactionID")]
            public string transactionID;
        }

        /// <summary>
        /// Every outgoing message passes through here. It needs UnityWebviewController.instance and
        /// its webview to exist already.
        /// </summary>
        private void PostEventToSite(string javascript)
        {
            UnityWebviewController.instance.m_Webview.EvaluatingJavaScript(javascript);
            Debug.Log("javascript event: " + javascript);
        }

        /// <summary>
        /// eventString must carry its own quotes. For example, (7, "'playing'") gives
        /// WebviewToSiteAudioMessage(7, 'playing', 'nil').
        /// </summary>
        private string FormatSimpleAudioEvent(int uniqueID, string eventString)
        {
            string returnString = "WebviewToSiteAudioMessage(";
            returnString = returnString + uniqueID + ", " + eventString + ", 'nil')";
            return returnString;
        }

        public void AudioLoadedEvent(int soundID, float soundDuration)
        {
            string returnString = "WebviewToSiteAudioMessage(";
            // Invariant culture keeps the decimal point a dot, so 2.5 seconds becomes "2.5". A
            // culture that writes "2,5" would split into two JavaScript arguments.
            // AudioLoadedEvent(3, 2.5f) posts WebviewToSiteAudioMessage(3, 'loaded', 2.5).
            returnString = returnString + soundID + ", 'loaded', " + soundDuration.ToString(CultureInfo.InvariantCulture) + ")";
            PostEventToSite(returnString);
        }

        public void AudioPositionEvent(int soundID, float soundPosition)
        {
            string returnString = "WebviewToSiteAudioMessage(";
            returnString = returnString + soundID + ", 'position', " + soundPosition.ToString(CultureInfo.InvariantCulture) + ")";
            PostEventToSite(returnString);
        }

        public void AudioPlayingEvent(int soundID)
        {
         PostEventToSite(FormatSimpleAudioEvent(soundID,"'playing'"));
        }


        public void AudioStoppedEvent(int soundID)
        {
            PostEventToSite(FormatSimpleAudioEvent(soundID, "'stopped'"));
        }


        public void AudioPausedEvent(int soundID)
        {
            PostEventToSite(FormatSimpleAudioEvent(soundID, "'paused'"));
        }


        public void AudioDoneEvent(int soundID)
        {
            // Posts two messages in order: 'done' first, then 'complete'.
            PostEventToSite(FormatSimpleAudioEvent(soundID, "'done'"));

            string returnString = "WebviewToSiteAudioMessage(";
            returnString = returnString + soundID + ", 'complete', 'nil')";
            PostEventToSite(returnString);
        }

        public void SendIAPGetRequest(string memberId, string receipt)
        {
            // The receipt arrives as JSON; only its payload and transaction id are forwarded as
            // form fields.
            iap_purchaseJSON receiptJSON = JsonConvert.DeserializeObject<iap_purchaseJSON>(receipt);
            WWWForm m_iap_form = new WWWForm();

            Debug.Log("WebviewEventDispatcher: Sending memberid: " + memberId);
            Debug.Log("WebviewEventDispatcher: Sending receipt data: " + receiptJSON.payload);
            Debug.Log("WebviewEventDispatcher: Sending transaction id: " + receiptJSON.transactionID);

            m_iap_form.AddField("member_Id", memberId);
            m_iap_form.AddField("receipt-data", receiptJSON.payload);
            m_iap_form.AddField("transaction_id", receiptJSON.transactionID);

            // Starts from the form's own headers, so its content type is kept, and adds the
            // webview's user agent.
            Dictionary<string, string> m_iap_headers = m_iap_form.headers;
            m_iap_headers["User-Agent"] = UnityWebviewController.instance.userAgent;

            // The endpoint is built from AppData.ServerURI, so it follows whichever server that
            // value points at.
            WWW m_iap_www = new WWW(AppData.ServerURI + "/xml/service/ela/process_purchase.php", m_iap_form.data, m_iap_headers);
            StartCoroutine(WaitForRequest(m_iap_www));
        }

        IEnumerator WaitForRequest(WWW www)
        {
            // Suspends the coroutine until the request completes, with or without an error.
            yield return www;
            Debug.Log("WebviewEventDispatcher: WWW response received.");
            // check for errors
            if (www.error == null)
            {
                Debug.Log("WebviewEventDispatcher: WWW without error: " + www.text);
                iap_site_response newResponse = JsonConvert.DeserializeObject<iap_site_response>(www.text);
                // If the reply has no success key, nothing else happens and nothing is logged
                // beyond the raw text.
                if (newResponse.success != null)
                {
                    Debug.Log("WebviewEventDispatcher: DalneTia success: " + newResponse.success);
                    if (newResponse.success == "TRUE")
                    {
                        // The Facebook event is only logged, not forwarded anywhere.
                        if(newResponse.m_facebookLogEvent != null)
                        {
                            Debug.Log("WebviewEventDispatcher: m_facebookLogEvent: " + newResponse.m_facebookLogEvent);
                        }
                        if(newResponse.m_appsflyerCustomerID != null)
                        {
                            Debug.Log("WebviewEventDispatcher: m_appsflyerCustomerID: " + newResponse.m_appsflyerCustomerID);
                            UnityWebviewController.instance.m_appCallParser.AppsFlyerCustomerIDAsString(newResponse.m_appsflyerCustomerID);
                        }
                        if(newResponse.m_trackAppsflyerEvent != null)
                        {
                            Debug.Log("WebviewEventDispatcher: m_trackAppsflyerEvent: " + newResponse.m_trackAppsflyerEvent);
                            UnityWebviewController.instance.m_appCallParser.AppsFlyerEventAsString(newResponse.m_trackAppsflyerEvent);
                        }
                        if (newResponse.m_logAdjustEvent != null)
                        {
                            Debug.Log("WebviewEventDispatcher: m_logAdjustEvent: " + newResponse.m_logAdjustEvent);
                            AdjustController.LogAdjustEvent(newResponse.m_logAdjustEvent);
                        }

                        // A non-empty goto wins over login credentials. The next branch runs only
                        // when goto is null or empty.
                        if (!string.IsNullOrEmpty(newResponse.go_to))
                        {
                            Debug.Log("WebviewEventDispatcher: go_to: " + newResponse.go_to);
                            // Reads the plog cookie for the site root domain to decide whether a
                            // session exists before following goto.
                            string current_Plog = UnityWebviewController.instance.m_Webview.GetCookie(WebServicesWrapper.instance.GetDomainWithKey(WebServicesWrapper.DomainKey.SiteRootUrl), "plog");
                            // A missing, empty or "0" plog sends the user to LoginPage instead of
                            // the goto scene.
                            if (current_Plog == null || current_Plog == string.Empty || current_Plog == "0")
                            {
                                Transmitter.instance.Send(new LoadSceneSC("LoginPage", null, false));
                            }
                            else
                            {
                                Transmitter.instance.Send(new LoadSceneSC(newResponse.go_to, null, false));
                            }
                            yield break;
                        }
                        else if(newResponse.m_loginCreds != null && !string.IsNullOrEmpty(newResponse.m_loginCreds.m_email) &&  !string.IsNullOrEmpty(newResponse.m_loginCreds.m_password))
                        {
                            Debug.Log("WebviewEventDispatcher: m_email: " + newResponse.m_loginCreds.m_email);

                            // Hands the returned email and password to the app call parser to
                            // start a login.
                            UnityWebviewController.instance.m_appCallParser.CallLogin(newResponse.m_loginCreds.m_email, newResponse.m_loginCreds.m_password);
                            yield break;
                        }
                    }
                    else
                    {
                        // Any success value other than the exact text "TRUE", such as "true" or
                        // "FALSE", ends up here and hides the progress indicator. A "TRUE" reply
                        // with neither goto nor full credentials simply ends the coroutine.
                        Debug.Log("DalneTia success FAILED, canceling process");
                        LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
                    }
                }
            }
            else
            {
                // Network or HTTP errors are only logged; no reply fields are read.
                Debug.LogError("WWW Error: " + www.error);
            }
        }
    }
}
