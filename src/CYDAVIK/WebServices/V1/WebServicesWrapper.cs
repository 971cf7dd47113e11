/*
 * The app's door to the backend. Initialize posts to the resource enumerate address (AppData's
 * ServerURI and ResourceEnumerate path); the reply's payload becomes resourcePayload, and the
 * payload with the reply's layout goes out as ResourceEnumerateSC. ApiRequestWithEndpoint posts
 * form fields to the URL the payload gives an endpoint key: the api_root_url domain, "/v" and the
 * web-service version, then the endpoint's path. A request that gets no answer is sent once more;
 * when that one is unanswered too, HandleOffline runs before the caller's failure or timeout
 * callback. A server's error answer goes to the failure callback at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using CYDAVIK.AppSession.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.ResourceEnumerate;
using Newtonsoft.Json;
using UnityEngine;

namespace CYDAVIK.WebServices.V1
{
    public class WebServicesWrapper : BaseWebServicesController, ISynapseListener<LogoutSC>
    {
        /// <summary>
        /// Key of the API server among the payload's api_domains.
        /// </summary>
        public const string API_ROOT_URL = "api_root_url";

        /// <summary>
        /// Keys of the other api_domains: the web site and the content CDN.
        /// </summary>
        public static class DomainKey
        {
            public const string SiteRootUrl = "site_root_url";
            public const string CdnContentRootUrl = "cdn_content_root_url";
        }

        /// <summary>
        /// Where a request carries the user's locale id: in its fields, in its URL's query, or both.
        /// </summary>
        public enum LocaleIdPayloadMode
        {
            PAYLOAD,
            URI,
            PAYLOAD_AND_URI
        }

        private const int ATTEMPTS = 2;
        private const string LOCALE_ID = "locale_id";
        private const string PID = "pid";
        public const string PID_PLAYER_PREFS = "pid_player_pref";

        protected static WebServicesWrapper m_instance;

        public static WebServicesWrapper instance { get { return m_instance; } }
        public static WebServicesWrapper Instance { get { return m_instance; } }

        /// <summary>
        /// Null until the first resource enumerate reply; a later Initialize keeps it until the new
        /// reply replaces it.
        /// </summary>
        public ResourceEnumerateDataPayload resourcePayload { get; protected set; }

        private string m_userAgent;
        private string m_pid;

        /// <summary>
        /// The first wrapper awakened is the instance.
        /// </summary>
        protected new virtual void Awake()
        {
            base.Awake();
            if (m_instance == null)
            {
                m_instance = this;
            }
        }

        public override void Initialize()
        {
            string uri = AppData.ServerURI + AppData.ResourceEnumerate;
            Debug.Log("WebServicesWrapper: Initialize: " + uri);
            Post<ResourceEnumerateResponse<ResourceEnumerateDataPayload>>(uri, new Dictionary<string, string>(), OnResourceEnumerate, OnInitializeFailed, OnInitializeFailed, ATTEMPTS);
        }

        private void OnResourceEnumerate(ResourceEnumerateResponse<ResourceEnumerateDataPayload> response)
        {
            if (!response.m_success || response.m_payload == null)
            {
                Debug.LogError("WebServicesWrapper: the resource enumerate reply has no payload.");
                return;
            }
            resourcePayload = response.m_payload;
            Transmitter.instance.Send(new ResourceEnumerateSC(resourcePayload, response.m_layout));
        }

        private void OnInitializeFailed()
        {
            Debug.LogError("WebServicesWrapper: resource enumerate failed.");
        }

        /// <summary>
        /// The domain the payload lists under the key, or an empty string before the payload or for
        /// an unknown key.
        /// </summary>
        public string GetDomainWithKey(string key)
        {
            string domain;
            if (resourcePayload == null || resourcePayload.m_apiDomains == null || !resourcePayload.m_apiDomains.TryGetValue(key, out domain))
            {
                Debug.LogWarning("WebServicesWrapper: no domain for key " + key);
                return string.Empty;
            }
            return domain;
        }

        public void ApiRequestWithEndpoint<T>(string endPoint, Dictionary<string, string> jsonParams, Action<T> onComplete, Action onFailure = null, Action onTimeout = null, int webserviceVersion = 1) where T : WebServicesResponse
        {
            string url = GetEndpointUrl(endPoint, webserviceVersion);
            if (url == null)
            {
                Debug.LogError("WebServicesWrapper: endpoint " + endPoint + " is not in the resource enumerate payload.");
                StartCoroutine(FailAtEndOfFrame(onFailure));
                return;
            }
            Dictionary<string, string> fields = jsonParams != null ? new Dictionary<string, string>(jsonParams) : new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(m_pid))
            {
                fields[PID] = m_pid;
            }
            Post(url, fields, onComplete, onFailure, onTimeout, ATTEMPTS);
        }

        /// <summary>
        /// The same request with the user's locale id added where the mode says.
        /// </summary>
        public void ApiRequestWithEndpoint<T>(string endPoint, Dictionary<string, string> jsonParams, Action<T> onComplete, Action onFailure, Action onTimeout, LocaleIdPayloadMode localeIdPayloadMode, int webserviceVersion = 1) where T : WebServicesResponse
        {
            string localeId = UserDataManager.instance != null ? UserDataManager.instance.selectedUserLanguage : "en";
            Dictionary<string, string> fields = jsonParams != null ? new Dictionary<string, string>(jsonParams) : new Dictionary<string, string>();
            if (localeIdPayloadMode != LocaleIdPayloadMode.URI)
            {
                fields[LOCALE_ID] = localeId;
            }
            if (localeIdPayloadMode == LocaleIdPayloadMode.PAYLOAD)
            {
                ApiRequestWithEndpoint(endPoint, fields, onComplete, onFailure, onTimeout, webserviceVersion);
                return;
            }
            string url = GetEndpointUrl(endPoint, webserviceVersion);
            if (url == null)
            {
                Debug.LogError("WebServicesWrapper: endpoint " + endPoint + " is not in the resource enumerate payload.");
                StartCoroutine(FailAtEndOfFrame(onFailure));
                return;
            }
            Post(url + "?" + LOCALE_ID + "=" + Uri.EscapeDataString(localeId), fields, onComplete, onFailure, onTimeout, ATTEMPTS);
        }

        private string GetEndpointUrl(string endPoint, int webserviceVersion)
        {
            string root, path;
            if (resourcePayload == null || resourcePayload.m_apiDomains == null || resourcePayload.m_apiEndpoints == null ||
                !resourcePayload.m_apiDomains.TryGetValue(API_ROOT_URL, out root) || !resourcePayload.m_apiEndpoints.TryGetValue(endPoint, out path))
            {
                return null;
            }
            return root + "/v" + webserviceVersion + path;
        }

        private IEnumerator FailAtEndOfFrame(Action onFailure)
        {
            yield return new WaitForEndOfFrame();
            if (onFailure != null)
            {
                onFailure();
            }
        }

        /// <summary>
        /// Posts the fields; an unanswered request is sent again while attempts remain.
        /// </summary>
        private void Post<T>(string url, Dictionary<string, string> fields, Action<T> onComplete, Action onFailure, Action onTimeout, int attempts) where T : WebServicesResponse
        {
            HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Post, delegate(HTTPRequest req, HTTPResponse response)
            {
                if (req.State != HTTPRequestStates.Finished)
                {
                    if (attempts > 1)
                    {
                        Debug.LogWarning("WebServicesWrapper: no answer from " + url + ", trying again.");
                        Post(url, fields, onComplete, onFailure, onTimeout, attempts - 1);
                        return;
                    }
                    HandleOffline();
                    Action failed = (req.State == HTTPRequestStates.TimedOut || req.State == HTTPRequestStates.ConnectionTimedOut) ? onTimeout : onFailure;
                    if (failed != null)
                    {
                        failed();
                    }
                    return;
                }
                if (!response.IsSuccess)
                {
                    Debug.LogErrorFormat("Response was invalid! StatusCode: {0} Message: {1} uri: {2}", response.StatusCode, response.Message, url);
                    if (onFailure != null)
                    {
                        onFailure();
                    }
                    return;
                }
                T reply;
                try
                {
                    reply = JsonConvert.DeserializeObject<T>(response.DataAsText);
                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("Could not read the reply of {0}: {1}\n{2}", url, e.Message, response.DataAsText);
                    if (onFailure != null)
                    {
                        onFailure();
                    }
                    return;
                }
                if (onComplete != null)
                {
                    onComplete(reply);
                }
            });
            if (!string.IsNullOrEmpty(m_userAgent))
            {
                request.AddHeader("User-Agent", m_userAgent);
            }
            foreach (KeyValuePair<string, string> field in fields)
            {
                request.AddField(field.Key, field.Value);
            }
            request.Send();
        }

        /// <summary>
        /// Runs when a request found no server after its last attempt.
        /// </summary>
        protected virtual void HandleOffline()
        {
            Debug.LogWarning("WebServicesWrapper: the server cannot be reached.");
        }

        /// <summary>
        /// Signed out, requests no longer carry the session cookie the server set at sign-in.
        /// </summary>
        public void HandleSC(LogoutSC command)
        {
            BestHTTP.Cookies.CookieJar.Clear();
        }

        public void SetUserAgent(string userAgent)
        {
            m_userAgent = userAgent;
        }

        /// <summary>
        /// Reads back the library patron id saved with the session; requests then carry it.
        /// </summary>
        public void RestorePidValue()
        {
            m_pid = PlayerPrefs.GetString(PID_PLAYER_PREFS);
        }

        public bool IsLibraryAccount()
        {
            return UserDataManager.instance != null && UserDataManager.instance.GetUserAccountType() == AccountType.LIBRARY;
        }

        /// <summary>
        /// Downloads the asset at the URL (a path is taken from the content CDN) and hands it to the
        /// request's callback: a texture, a sprite with the request's pivot, an audio clip or a text.
        /// </summary>
        public void GetAsset<T>(LoadWebAssetRequest<T> request) where T : UnityEngine.Object
        {
            StartCoroutine(LoadAsset(request));
        }

        private IEnumerator LoadAsset<T>(LoadWebAssetRequest<T> request) where T : UnityEngine.Object
        {
            string url = request.m_url.Contains("://") ? request.m_url : GetDomainWithKey(DomainKey.CdnContentRootUrl) + "/" + request.m_url.TrimStart('/');
            WWW www = new WWW(url);
            yield return www;
            UnityEngine.Object asset = null;
            if (string.IsNullOrEmpty(www.error))
            {
                if (typeof(T) == typeof(AudioClip))
                {
                    asset = www.GetAudioClip();
                }
                else if (typeof(T) == typeof(Sprite))
                {
                    Texture2D texture = www.texture;
                    asset = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), request.m_pivot);
                }
                else if (typeof(T) == typeof(TextAsset))
                {
                    asset = new TextAsset(www.text);
                }
                else
                {
                    asset = www.texture;
                }
            }
            else
            {
                Debug.LogError("WebServicesWrapper: could not load " + url + ": " + www.error);
            }
            if (request.m_callback != null)
            {
                request.m_callback(asset != null, asset as T, request);
            }
        }
    }
}
