/*
 * Reads the app's configuration from a JSON text asset bundled as a Unity resource, copies its
 * values into static fields and exposes them through static properties. LoadLocalConfigFile is the
 * entry point: it deserializes the text into AppDataJson, passes it to UpdateDataUsingJson to fill
 * the fields, and sets the loaded flag only when that succeeds. It then sends an AppDataLoadedSC
 * message through Transmitter. Until a load succeeds, most properties return null or their field
 * defaults.
 */
using CYDAVIK.Core.Synapse.V1;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;

namespace CYDAVIK.Core.V1.AppData
{
    public class AppData
    {
        private const string JSON_FILE_NAME = "AppDataConfig";

        /// <summary>
        /// Stays false when the resource is missing or deserializes to null, so readers can tell a
        /// real load from defaults.
        /// </summary>
        private static bool m_isConfigLoaded = false;
        public static bool IsConfigLoaded { get { return m_isConfigLoaded; } }

        // Api Resource Enumerate format: /board_type/version/language/path
        private static string m_resourceEnumerateType;
        private static string m_resourceEnumerateVersion;
        private static string m_resourceEnumerateLang;
        private static string m_resourceEnumeratePath;
        private static string m_serverURI;
        private static string m_platform;
        private static string m_marketURI;
        private static string m_proxyHost;
        private static string m_appVersion;
        private static string m_buildNumber;
        private static string m_versionCode;
        private static int m_proxyPort = 0;
        private static bool m_clearDataOnNewVersion = false;
        private static float m_apiVersion = 0.0f;

        private static MarketLocation m_market = MarketLocation.USA;
        private static StoreInfo m_store;
        private static string m_facebookAppID;
        private static Dictionary<StoreInfo, string> m_storeURL = null;
        private static Dictionary<StoreInfo, string> m_storeBundleID;
        /// <summary>
        /// Read from Unity's SystemInfo when the static fields are initialized, not from the config
        /// file, so it has a value even if loading fails.
        /// </summary>
        private static string m_osVersion = UnityEngine.SystemInfo.operatingSystem;
        private static List<string> m_iapProducts;

        public static string ServerURI { get { return m_serverURI; } set { m_serverURI = value; } }
        public static string ProxyHost { get { return m_proxyHost; } set { m_proxyHost = value; } }
        public static int ProxyPort { get { return m_proxyPort; } set { m_proxyPort = value; } }
        public static string AppVersion { get { return m_appVersion; } }
        public static float ApiVersion { get { return m_apiVersion; } }
        public static string ResourceEnumerate
        {
            get
            {
                // Null or unset parts become empty segments; for example type "b", version "1",
                // lang "en", path "p" give "/b/1/en/p", while an unloaded config gives "////".
                return string.Format("/{0}/{1}/{2}/{3}", m_resourceEnumerateType, m_resourceEnumerateVersion, m_resourceEnumerateLang, m_resourceEnumeratePath);
            }
        }
        public static bool ClearDataOnNewVersion { get { return m_clearDataOnNewVersion; } }
        public static string MarketURI { get { return m_marketURI; } }
        public static string BuildNumber { get { return m_buildNumber; } }
        public static string VersionCode { get { return m_versionCode; } }
        public static MarketLocation Market { get { return m_market; } }
        public static StoreInfo Store { get { return m_store; } }
        public static string FacebookAppID { get { return m_facebookAppID; } }
        public static Dictionary<StoreInfo, string> StoreURL { get { return m_storeURL; } }
        public static Dictionary<StoreInfo, string> StoreID { get { return m_storeBundleID; } }
        public static string OSVersion { get { return m_osVersion; } }
        public static string Platform { get { return m_platform; } }
        public static List<string> IapProducts { get { return m_iapProducts; } }

        public static void LoadLocalConfigFile()
        {
            // Unity looks the name up without a file extension, relative to a Resources folder,
            // and returns null when nothing matches.
            var file = UnityEngine.Resources.Load<UnityEngine.TextAsset>(JSON_FILE_NAME);
            if (file != null)
            {
                var appDataJson = JsonConvert.DeserializeObject<AppDataJson>(file.text);
                if (appDataJson != null)
                {
                    UpdateDataUsingJson(appDataJson);

                    m_isConfigLoaded = true; // Success!
                }
                else
                {
                    UnityEngine.Debug.LogError("AppData: Could not parse contents of app-data. Invalid contents.");
                }
            }
            else
            {
                UnityEngine.Debug.LogError("AppData: AppDataConfig file not found!");
            }

            // Sent after a missing file or a null parse as well as after success, so receivers
            // should check IsConfigLoaded rather than assume the data is present.
            Transmitter.instance.Send(new AppDataLoadedSC());
        }

        private static void UpdateDataUsingJson(AppDataJson appDataJson)
        {
            m_serverURI = appDataJson.uri;

            // Api Resource Enumerate format: /board_type/version/language/path
            m_resourceEnumerateType = appDataJson.resourceEnumerateType;
            m_resourceEnumerateVersion = appDataJson.resourceEnumerateVersion;
            m_resourceEnumerateLang = appDataJson.resourceEnumerateLang;
            m_resourceEnumeratePath = appDataJson.resourceEnumeratePath;

            m_proxyHost = appDataJson.proxyHost;
            m_proxyPort = appDataJson.proxyPort;
            m_platform = appDataJson.platform;
            m_appVersion = appDataJson.appVersionAndroid;
            m_clearDataOnNewVersion = appDataJson.clearDataOnNewVersion;
            m_buildNumber = appDataJson.buildNumber;
            m_versionCode = appDataJson.versionNumber;
            m_apiVersion = appDataJson.apiVersion;

            m_facebookAppID = appDataJson.facebookAppID;

            // Parse store names into StoreInfo keys
            m_storeURL = new Dictionary<StoreInfo, string>();
            foreach (KeyValuePair<string, string> storeURLJson in appDataJson.storeURL)
            {
                StoreInfo key = (StoreInfo)System.Enum.Parse(typeof(StoreInfo), storeURLJson.Key);
                string value = storeURLJson.Value;
                m_storeURL.Add(key, value);
            }

            m_storeBundleID = new Dictionary<StoreInfo, string>();
            foreach (KeyValuePair<string, string> bundleIDJson in appDataJson.storeBundleID)
            {
                StoreInfo key = (StoreInfo)System.Enum.Parse(typeof(StoreInfo), bundleIDJson.Key);
                string value = bundleIDJson.Value;
                m_storeBundleID.Add(key, value);
            }

            // The chosen store must also be a key in storeURL, or the indexer below throws
            // KeyNotFoundException. For example, store "X" with storeURL {"X": "u"} sets MarketURI
            // to "u".
            m_store = (StoreInfo)System.Enum.Parse(typeof(StoreInfo), appDataJson.store);
            m_marketURI = m_storeURL[m_store];

            // The list is stored by reference, so changes that callers make through IapProducts
            // also change this configuration.
            m_iapProducts = appDataJson.iapProducts;
        }
    }
}
