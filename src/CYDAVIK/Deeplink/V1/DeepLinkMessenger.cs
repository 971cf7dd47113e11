/*
 * Opens partner apps: tells whether an installed app handles a deep link's URL scheme, opens the link
 * with a serialized DeeplinkMessage, or opens the store page of the enumerated app behind the link.
 */
using System.Linq;
using CYDAVIK.AppSession.V1;
using Newtonsoft.Json;
using UnityEngine;

namespace CYDAVIK.Deeplink.V1
{
    public static class DeepLinkMessenger
    {
        /// <summary>
        /// Only the installed apps of a device register URL schemes: the native plug-in asks the OS.
        /// </summary>
        public static bool IsUrlSchemeHandled(string deepLink)
        {
            return NativeWrapper.IsUrlSchemeValidNative(deepLink);
        }

        public static void SerializeAndPushMessage(string deepLink, DeeplinkMessage message)
        {
            string url = deepLink;
            if (message != null)
            {
                url += "?message=" + WWW.EscapeURL(JsonConvert.SerializeObject(message));
            }
            Application.OpenURL(url);
        }

        public static void OpenMarketPage(string deepLink)
        {
            EnumeratedApp app = AppSessionManager.EnumeratedAppList.FirstOrDefault(a => a.m_deep_link == deepLink);
            if (app == null || string.IsNullOrEmpty(app.m_store_url))
            {
                Debug.LogError("DeepLinkMessenger: no store page for " + deepLink);
                return;
            }
            Application.OpenURL(app.m_store_url);
        }
    }
}
