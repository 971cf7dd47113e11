/*
 * Receives calls from the webview's page, mostly as JSON strings, and turns them into small
 * private request types with Json.NET. It then hands the work to other singletons: the mobile
 * plugin for printing and saving images, the webview controller for cookies, cache and visibility,
 * the Transmitter for scene-change and back messages, and AppsFlyer for tracking. The parental
 * gate is the one stateful flow. DisplayAgeGateWithNavTo stores its request in a field, hides the
 * webview and starts the gate, and the completion path reads that field and clears it on both
 * outcomes. The other public methods act on their own argument alone.
 */
#region Using Statements
using UnityEngine;
using System;
using System.Collections.Generic;
using CYDAVIK.UI.V1;
using CYDAVIK.Core.V1.AppData;
using BribeRex.Scene.V1;
using BribeRex.Utility.V1;
using Newtonsoft.Json;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Analytics.V1;
using CYDAVIK.WebServices.V1;
using System.Text.RegularExpressions;
#endregion

namespace CYDAVIK.DalneTia.Webview.Components
{
    public class UnityWebviewAppCallsGeneric : MonoBehaviour
    {
        #region Private Fields

        /// <summary>
        /// Pending age-gate request, set by DisplayAgeGateWithNavTo and read by AgeGateCallback; it
        /// is null between gate runs, and a second gate started before the first completes
        /// overwrites the stored destination.
        /// </summary>
        private displayAgeGateWithNavTo m_displayAgeGateWithNavTo;

        #endregion

        #region Unity Inspector Variables
        #endregion

        #region Overrides
	    #endregion

        #region Private Methods
        #endregion

        #region Protected Methods
        #endregion

        #region Public Methods

        //-- Printing
        public void PrintImageFromURL(string jsonUnityCall)
        {
            // Both branches below read imageUrl, so a call without that key leaves it null, and
            // IsBase64String then throws a NullReferenceException on Trim.
            printFileFromURL printFileFromURLObject = JsonConvert.DeserializeObject<printFileFromURL>(jsonUnityCall);

            Debug.Log("AppData.ServerURI = " + AppData.ServerURI + "\nprintFileFromURLObject.imageUrl = " + printFileFromURLObject.imageUrl);

            // Inline image data goes to the printer as-is; anything else is taken as a path
            // relative to AppData.ServerURI. For example "img/card.png" fails the check because of
            // the '.', and is printed from ServerURI + "img/card.png".
            if(IsBase64String(printFileFromURLObject.imageUrl))
            {
                MobilePluginControl.instance.SendToPrinter(printFileFromURLObject.imageUrl);
            }
            else
            {
                MobilePluginControl.instance.SendToPrinter_URL(AppData.ServerURI + printFileFromURLObject.imageUrl);
            }
        }
        // Validates a Base-64 String
        public bool IsBase64String(string s)
        {
            // Surrounding whitespace is removed before both tests, so " abcd " is checked as the
            // four-character "abcd".
            s = s.Trim();

            // The length must be a multiple of 4, and the text may hold only letters, digits, '+'
            // and '/', followed by at most two '=' pad characters. For example "abcd" passes,
            // "abc" fails on length and "ab-d" fails the pattern. Whitespace-only input trims to
            // an empty string, which passes both tests.
            return (s.Length % 4 == 0) && Regex.IsMatch(s, @"^[a-zA-Z0-9\+/]*={0,2}$", RegexOptions.None);
        }

        // Parental Gate
        #region Parental Gate
        public void DisplayAgeGateWithNavTo(string jsonUnityCall, ParentGateCodeController parentGateController)
        {
            // The request is kept in a field because the gate finishes later, in
            // OnParentGateComplete.
            m_displayAgeGateWithNavTo = JsonConvert.DeserializeObject<displayAgeGateWithNavTo>(jsonUnityCall);

            // The webview is hidden so the gate is visible, and automatic showing after a page
            // load is turned off before the gate starts.
            UnityWebviewController.instance.m_Webview.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
            UnityWebviewController.instance.autoShowWhenLoadComplete = false;
            // TransitionManager runs the gate as a coroutine on this component and is given
            // OnParentGateComplete to call with the result.
            StartCoroutine(TransitionManager.DispatchParentGateCodeEvent(parentGateController, OnParentGateComplete));
        }

        protected void OnParentGateComplete(ParentGateCodeController.Result result)
        {
            // Only Result.Ok goes on to navigation; any other result shows the webview again and
            // drops the stored request.
            if(result == ParentGateCodeController.Result.Ok)
            {
                AgeGateCallback();
            }
            else
            {
                UnityWebviewController.instance.m_Webview.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
                m_displayAgeGateWithNavTo = null;
            }
        }

        private void AgeGateCallback()
        {
            // The JSON key "openBrowser" decides the branch. True shows the webview again and
            // opens ServerURI plus the url in the system browser. False loads a scene named by the
            // url and leaves the webview hidden.
            if(m_displayAgeGateWithNavTo.openInBrowser)
            {
                UnityWebviewController.instance.m_Webview.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
                Application.OpenURL(AppData.ServerURI + m_displayAgeGateWithNavTo.url);
            }
            else
            {
                NavigateFromAgeGate(m_displayAgeGateWithNavTo.url);
            }

            // Cleared after either branch, so a later gate result cannot reuse an old destination.
            m_displayAgeGateWithNavTo = null;
        }

        private void NavigateFromAgeGate(string navURL)
        {
            // The url is used as the scene identifier of LoadSceneSC, the same message GoLogin and
            // OpenUrlInApp send.
            Transmitter.instance.Send(new LoadSceneSC(navURL, null));
        }
        #endregion

        //-- Navigate
        public void Back()
        {
            Transmitter.instance.Send(new NativeBackButtonPressedSC());
        }
        public void GoLogin()
        {
            Transmitter.instance.Send(new LoadSceneSC("LoginPage", null));
        }

        //---------------------------------------------------
        //-- GENERAL
        //---------------------------------------------------
        // Show Spinner
        public void ShowSpinner()
        {
            LoadingIndicatorHandler.instance.ShowProgressIndicator(true);
        }
        // HideSpinner
        public void HideSpinner()
        {
            LoadingIndicatorHandler.instance.ShowProgressIndicator(false);

            try
            {
                // Reads the "pageArea" cookie of the site root domain and the webview's current
                // url, so both can be passed to analytics.
                string pageArea = UnityWebviewController.instance.m_Webview.GetCookie(WebServicesWrapper.instance.GetDomainWithKey(WebServicesWrapper.DomainKey.SiteRootUrl), "pageArea");
                string pageURL = UnityWebviewController.instance.m_Webview.currentUrl;

                // The site root prefix is stripped so analytics gets a relative path: with a
                // 20-character root, a matching url keeps only its characters from index 20 on.
                // Urls that do not start with the root are passed whole.
                if(pageURL.StartsWith(WebServicesWrapper.instance.GetDomainWithKey(WebServicesWrapper.DomainKey.SiteRootUrl)))
                {
                    pageURL = pageURL.Substring(WebServicesWrapper.instance.GetDomainWithKey(WebServicesWrapper.DomainKey.SiteRootUrl).Length);
                }

                // Without an AnalyticsTranslator instance, the values are read but dropped.
                if(AnalyticsTranslator.instance != null)
                {
                    AnalyticsTranslator.instance.SetWebviewCookieAreaAndURL(pageArea, pageURL);
                }
            }
            catch(Exception e)
            {
                // Any failure while reading the cookie or url, such as a null currentUrl, is
                // logged and swallowed; the spinner has already been hidden above.
                Debug.LogError(e);
                Debug.LogError("Cannot Save Cookie of Area and URL");
            }
        }
        // Open Url in Browser
        public void OpenUrlInBrowser(string jsonUnityCall)
        {
            openUrlInBrowser openUrl = JsonConvert.DeserializeObject<openUrlInBrowser>(jsonUnityCall);
            Debug.Log("UnityWebviewAppCallsGeneric: OpenUrlInBrowser with url: " + openUrl.url);
            // Unlike AgeGateCallback, the url is opened exactly as sent, without the ServerURI
            // prefix.
            Application.OpenURL(openUrl.url);
        }

        public void OpenUrlInApp(string jsonUnityCall)
        {
            openUrlInApp openUrl = JsonConvert.DeserializeObject<openUrlInApp>(jsonUnityCall);
            // Only url is read, and it is sent as a scene to load rather than opened in a browser;
            // fullScreen is not used here.
            Transmitter.instance.Send(new LoadSceneSC(openUrl.url, null));
        }

        // Refresh Webview
        public void RefreshWebview()
        {
            UnityWebviewController.instance.m_Webview.Reload();
        }
        // Clear cache
        public void ClearCache()
        {
            UnityWebviewController.instance.m_Webview.CleanCache();
        }
        // Clear Cookies
        public void ClearCookies()
        {
            UnityWebviewController.instance.m_Webview.CleanCookie();
        }
        // Clear A Specific Cookie
        public void ClearCookie(string jsonUnityCall)
        {
            clearCookie clearCookieObject = JsonConvert.DeserializeObject<clearCookie>(jsonUnityCall);
            // Removes just the named cookie, while ClearCookies removes all of them.
            UnityWebviewController.instance.m_Webview.CleanCookie(clearCookieObject.cookieName);
        }

        public void AppsFlyerEvent(string jsonUnityCall)
        {
            appsflyerEvent appsflyerEventObject = JsonConvert.DeserializeObject<appsflyerEvent>(jsonUnityCall);
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            // Events are sent with an empty value dictionary; the request's url field is not
            // forwarded.
            AppsFlyer.trackRichEvent(appsflyerEventObject.eventName, eventValues);
        }

        public void AppsFlyerEventAsString(string eventName)
        {
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            // Same as AppsFlyerEvent, for pages that send the bare event name instead of JSON.
            AppsFlyer.trackRichEvent(eventName, eventValues);
        }

        public void AppsFlyerCustomerID(string jsonUnityCall)
        {
            appsflyerCustomerID appsflyerCustomerIDObject = JsonConvert.DeserializeObject<appsflyerCustomerID>(jsonUnityCall);
            AppsFlyer.setCustomerUserID(appsflyerCustomerIDObject.customerID);
        }

        public void AppsFlyerCustomerIDAsString(string customerID)
        {
            // Takes the raw id string, where AppsFlyerCustomerID reads it from the "customer_id"
            // key.
            AppsFlyer.setCustomerUserID(customerID);
        }

        public void AppsFlyerCurrencyCode(string jsonUnityCall)
        {
            appsflyerCurrencyCode appsflyerCurrencyCodeObject = JsonConvert.DeserializeObject<appsflyerCurrencyCode>(jsonUnityCall);
            AppsFlyer.setCurrencyCode(appsflyerCurrencyCodeObject.currencyCode);
        }

        public void SaveToDevice(string jsonUnityCall)
        {
            // Reuses printFileFromURL, so the key read is "imageUrl" and not the "imageURL" of
            // saveFileFromURL. The value goes to the plugin unchanged, without the ServerURI
            // prefix or the base-64 check used for printing.
            printFileFromURL savefileFromURLObject = JsonConvert.DeserializeObject<printFileFromURL>(jsonUnityCall);
	    	MobilePluginControl.instance.SaveImageToLocalDrive(savefileFromURLObject.imageUrl);
        }
        #endregion

        //---------------------------------------------------
        //-- Nested Classes
        //---------------------------------------------------
        #region Nested Classes
        private class goBack : SiteToUnityCall { }
        private class goLogin : SiteToUnityCall { }

        private class printFileFromURL : SiteToUnityCall
        {
            [JsonProperty("imageUrl")]
            public string imageUrl;
        }

        /// <summary>
        /// A call without "openBrowser" leaves openInBrowser at false, so the gate then navigates
        /// in-app.
        /// </summary>
        private class displayAgeGateWithNavTo : SiteToUnityCall
        {
            [JsonProperty("url")]
            public string url;
            [JsonProperty("openBrowser")]
            public bool openInBrowser;
        }

        private class showKeyboard : SiteToUnityCall { }
        private class showKeyboardWithOffset : SiteToUnityCall
        {
            [JsonProperty("yPosition")]
            public int yPosition;
        }
        private class hideKeyboard : SiteToUnityCall { }
        private class showSpinner : SiteToUnityCall { }
        private class hideSpinner : SiteToUnityCall { }
        private class saveFileFromURL : SiteToUnityCall
        {
            /// <summary>
            /// Key is "imageURL" with capital letters, unlike the "imageUrl" of printFileFromURL.
            /// </summary>
            [JsonProperty("imageURL")]
            public string imageURL;
        }
        private class cleanCache : SiteToUnityCall { }
        private class clearAllCookies : SiteToUnityCall { }
        private class clearCookie : SiteToUnityCall
        {
            [JsonProperty("cookieName")]
            public string cookieName;
        }
        private class refreshWebView : SiteToUnityCall { }

        private class openUrlInBrowser : SiteToUnityCall
        {
            [JsonProperty("url")]
            public string url;
        }

        private class openUrlInApp : SiteToUnityCall
        {
            [JsonProperty("url")]
            public string url;
            /// <summary>
            /// fullScreen is declared as a string, so a JSON value here is held as text, not as a
            /// bool.
            /// </summary>
            [JsonProperty("fullScreen")]
            public string fullScreen;
        }

        private class appsflyerEvent : SiteToUnityCall
        {
            [JsonProperty("eventName")]
            public string eventName;
            [JsonProperty("url")]
            public string url;
        }
        private class appsflyerCustomerID : SiteToUnityCall
        {
            /// <summary>
            /// The AppsFlyer request types use snake_case keys such as "customer_id", unlike the
            /// camelCase keys of the other requests.
            /// </summary>
            [JsonProperty("customer_id")]
            public string customerID;
        }
        private class appsflyerCurrencyCode : SiteToUnityCall
        {
            [JsonProperty("currency_code")]
            public string currencyCode;
        }
        #endregion
    }
}
