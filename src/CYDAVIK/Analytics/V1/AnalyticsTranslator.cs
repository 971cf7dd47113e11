/*
 * Holds what every analytics event is stamped with: the app name, the web view's user agent (and
 * the one it started with), whether a native screen or the web view is showing, the page area and
 * URL the web page last reported, the tracker cookie of the resource enumerate payload and the code
 * base the events come from. OnNativePageAreaUpdated tells the web view which native page area is
 * showing.
 */
using System;
using CYDAVIK.WebServices.V1;
using UnityEngine;

namespace CYDAVIK.Analytics.V1
{
    public class AnalyticsTranslator : MonoBehaviour
    {
        public const string CODE_BASE = "unity";

        public static AnalyticsTranslator instance { get; private set; }

        public event Action<string> OnNativePageAreaUpdated;

        private string m_appName = string.Empty;
        private string m_userAgent = string.Empty;
        private string m_defaultUserAgent = string.Empty;
        private string m_webviewPageArea = string.Empty;
        private string m_webviewUrl = string.Empty;
        private bool m_webviewHidden = true;

        private void Awake()
        {
            instance = this;
        }

        public void SetAppName(string appName)
        {
            m_appName = appName;
        }

        public string GetAppName()
        {
            return m_appName;
        }

        public void SetUserAgent(string userAgent)
        {
            m_userAgent = userAgent;
        }

        public void SetDefaultUserAgent(string userAgent)
        {
            m_defaultUserAgent = userAgent;
        }

        public void SetWebviewHidden(bool hidden)
        {
            m_webviewHidden = hidden;
        }

        public void SetWebviewCookieAreaAndURL(string area, string url)
        {
            m_webviewPageArea = area;
            m_webviewUrl = url;
        }

        /// <summary>
        /// The tracker cookie's value from the resource enumerate payload, or empty before it.
        /// </summary>
        public string GetTrackerCookie()
        {
            WebServicesWrapper wrapper = WebServicesWrapper.instance;
            if (wrapper == null || wrapper.resourcePayload == null || wrapper.resourcePayload.m_trackerCookie == null)
            {
                return string.Empty;
            }
            return wrapper.resourcePayload.m_trackerCookie.m_value ?? string.Empty;
        }

        public string GetCodeBase()
        {
            return CODE_BASE;
        }
    }
}
