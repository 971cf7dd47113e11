/*
 * Adds cookie handling and user-agent forwarding on top of UniWebView. GetCookie asks
 * UnityWebviewController for the cookie domain of a URL, reads that domain's raw cookie string
 * from the plugin, unescapes it and parses it into name/value pairs. The parsed dictionary is
 * reused until the raw string changes. CleanCookie uses GetCookie and SetCookie to keep the
 * "track" cookie of the primary domain when the plugin's cookies are cleared. SetUserAgent passes
 * the agent to the web services and analytics wrappers as well as the view.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.Analytics.V1;
using System.Collections.Generic;
using CYDAVIK.WebServices.V1;
using UnityEngine.SceneManagement;

namespace CYDAVIK.DalneTia.Webview.Components
{
	public class UnityWebview : UniWebView
	{
        string m_cookiesUnparsed; // To keep previous call of cookies.
        Dictionary<string, string> m_cookies; // Keep all in a dictionary.

		/// <summary>
		/// Overrides the clean cookie method so that we preserve the 'track' key
		/// </summary>
		/// <param name="key">Key.</param>
		public override void CleanCookie(string key = null)
		{
			// Read "track" before clearing, because after base.CleanCookie it can no longer be
			// read back.
			string track = GetCookie(UnityWebviewController.m_primaryDomain, "track");

			base.CleanCookie(key);

			// GetCookie returns null when there are no cookies or no "track" entry, so nothing is
			// rewritten in that case.
			if(!string.IsNullOrEmpty(track))
			{
				SetCookie(UnityWebviewController.m_primaryDomain, "track", track, UnityWebviewController.m_primaryDomain);
			}
		}

		public void SetCookie(string url, string name, string value, string domain)
		{
			// url, name and domain must be non-empty. A null or empty value is still allowed and
			// is stored as an empty value.
			if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(name) || string.IsNullOrEmpty(domain))
			{
				Debug.LogError("UnityWebview: Invalid argument(s) passed to SetCookie method.");
				return;
			}
			
			if (string.IsNullOrEmpty(value))
			{
				value = string.Empty;
			}
			
			// For name "track", value "abc" and domain "d", this passes "track=abc; domain=d;
			// path=/; true".
			UniWebViewPlugin.SetCookie(url, name + "=" + value + "; domain=" + domain + "; path=/; true");
		}
		
		public string GetCookie(string inUrl, string key)
		{
			if (inUrl == "about:blank")
			{
				Debug.LogWarning("UnityWebview: Page is currently about:blank. Cookies may not have been set if this is still initialization.");
			}

			if(String.IsNullOrEmpty(inUrl))
			{
				Debug.LogError("UnityWebview: no inUrl. inserted");
				return null;
			}
			string theDomain = UnityWebviewController.instance.GetMainCookieDomain(inUrl);
			string unparsed = WWW.UnEscapeURL(UniWebViewPlugin.GetCookie(theDomain));
			if(string.IsNullOrEmpty(unparsed))
			{
				Debug.LogWarning("cookies are empty");
				return null;
			}
			// Parse only when the raw string differs from the one parsed on the previous call.
			// Otherwise the cached m_cookies answers the lookup.
			if (string.IsNullOrEmpty(m_cookiesUnparsed) || !unparsed.Equals(m_cookiesUnparsed))
            {
                m_cookies = new Dictionary<string, string>();
                string[] pairs = unparsed.Split(';');
                foreach(string pair in pairs)
                {
                    // The limit of 2 keeps any further '=' in the value, so "a=b=c" gives key "a"
                    // and value "b=c". A piece with no '=' is skipped. If a name repeats, the last
                    // value wins.
                    string[] cook = pair.Split(new[] { '=' }, 2);
                    if (cook.Length >= 2)
                    {
                        m_cookies[cook[0].Trim()] = cook[1].Trim();
                    }
                }
                m_cookiesUnparsed = unparsed;
            }
            // The lookup uses the dictionary's default comparer, so key matching is
            // case-sensitive.
            if(m_cookies.ContainsKey(key))
            {
                return m_cookies[key];
            }
			return null;
		}

		public void InitList()
		{
			UniWebViewPlugin.InitList();
		}
		
		public void AddToList(string key)
		{
			UniWebViewPlugin.AddToList(key);
		}

		public override void SetUserAgent(string value)
		{
			base.SetUserAgent(value);
			WebServicesWrapper.instance.SetUserAgent (value);
			AnalyticsTranslator.instance.SetUserAgent(value);
		}

        public bool IsLoading()
        {
            return UniWebViewPlugin.IsLoading(this.gameObject.name);
        }
	}
}
