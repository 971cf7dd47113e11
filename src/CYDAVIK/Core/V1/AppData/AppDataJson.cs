/*
 * Json.NET fills each public field of this configuration model from the JSON key named in its
 * JsonProperty attribute. Renaming a field is therefore harmless, but changing an attribute string
 * changes which key is read. Keys absent from the JSON leave the type defaults in place: null
 * strings and collections, zero numbers and false.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CYDAVIK.Core.V1.AppData
{
    public class AppDataJson
    {
        [JsonProperty("uri")]
        public string uri;
        [JsonProperty("resourceEnumerateType")]
        public string resourceEnumerateType;
        [JsonProperty("resourceEnumerateVersion")]
        public string resourceEnumerateVersion;

        [JsonProperty("resourceEnumerateLang")]
        public string resourceEnumerateLang;

        [JsonProperty("resourceEnumeratePath")]
        public string resourceEnumeratePath;

        [JsonProperty("proxyHost")]
        public string proxyHost;

        [JsonProperty("proxyPort")]
        public int proxyPort;

        [JsonProperty("platform")]
        public string platform;

        [JsonProperty("marketUri")]
        public string marketUri;

        [JsonProperty("appVersionAndroid")]
        public string appVersionAndroid;

        [JsonProperty("appVersionIOS")]
        public string appVersionIOS;

        [JsonProperty("clearDataOnNewVersion")]
        public bool clearDataOnNewVersion;

        [JsonProperty("buildNumber")]
        public string buildNumber;

        [JsonProperty("versionNumber")]
        public string versionNumber;

        [JsonProperty("apiVersion")]
        public float apiVersion;

        [JsonProperty("store")]
        public string store;

        [JsonProperty("facebookAppID")]
        public string facebookAppID;

        /// <summary>
        /// Read from the plural key storesURL, which differs from the field name; a missing key
        /// leaves the dictionary null.
        /// </summary>
        [JsonProperty("storesURL")]
        public Dictionary<string, string> storeURL;

        [JsonProperty("storesBundleID")]
        public Dictionary<string, string> storeBundleID;

        /// <summary>
        /// Filled from the products key; the field name does not match the key.
        /// </summary>
        [JsonProperty("products")]
        public List<string> iapProducts;
    }
}
