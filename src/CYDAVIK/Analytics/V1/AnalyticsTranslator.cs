/*
 * Holds what every analytics event is stamped with: the app name, the web view's user agent (and
 * the one it started with), whether a native screen or the web view is showing, the page area and
 * URL the web page last reported, the tracker cookie of the resource enumerate payload and the code
 * base the events come from. Translate turns each payload AnalyticsReceiver hands it into an
 * EventLogPayload stamped with all that and logs it; a page view on a native screen also tells
 * OnNativePageAreaUpdated, so the web view knows which native page area is showing.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.WebServices.V1;
using Newtonsoft.Json;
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

        public EventLogPayload Translate(AnalyticsBasicPayload payload)
        {
            EventLogPayload log = Stamp(payload.eventType.ToString(), payload.parameters);
            if (payload.eventType == AnalyticsEventTypeEnum.VIEW && m_webviewHidden && OnNativePageAreaUpdated != null)
            {
                OnNativePageAreaUpdated(log.m_area);
            }
            return log;
        }

        public EventLogPayload Translate(AnalyticsCustomPayload payload)
        {
            return Stamp(payload.m_customEvent, payload.m_parameters);
        }

        public EventLogPayload Translate(AnalyticsActivitiesPayload payload)
        {
            return Stamp("ACTIVITIES", null);
        }

        /// <summary>
        /// The event with its parameters and this app's context; a native screen's event names its own
        /// area and URL, the web view's those its page reported.
        /// </summary>
        private EventLogPayload Stamp(string eventName, Dictionary<string, string> parameters)
        {
            Dictionary<string, string> kvp = new Dictionary<string, string>(parameters ?? new Dictionary<string, string>());
            kvp["event_name"] = eventName;
            string area, url, connection;
            kvp.TryGetValue("area", out area);
            kvp.TryGetValue("url", out url);
            kvp.TryGetValue("Connection_status", out connection);
            EventLogPayload log = new EventLogPayload
            {
                m_appName = m_appName,
                m_userAgent = m_userAgent,
                m_defaultUserAgent = m_defaultUserAgent,
                m_trackCookie = GetTrackerCookie(),
                m_codeBase = CODE_BASE,
                m_connectionStatus = connection ?? string.Empty,
                m_area = m_webviewHidden ? area : m_webviewPageArea,
                m_url = m_webviewHidden ? url : m_webviewUrl,
                m_kvp = kvp,
                m_time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0
            };
            Debug.Log("Analytics " + JsonConvert.SerializeObject(kvp));
            return log;
        }
    }
}
