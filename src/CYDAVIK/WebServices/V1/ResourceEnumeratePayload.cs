/*
 * Payload of four string-to-string maps that Json.NET fills from the keys named in their
 * attributes; it holds data only.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using Payloads = CYDAVIK.WebServices.V1;

namespace CYDAVIK.WebServices.V1
{
    public class ResourceEnumeratePayload : Payload
    {
        #region Data.
        /// <summary>
        /// Each map starts empty, so a key missing from the JSON leaves an empty map rather than
        /// null.
        /// </summary>
        [JsonProperty("api_endpoints")] 
        public Dictionary<string, string> m_apiEndpoints = new Dictionary<string, string>();
        [JsonProperty("api_domains")] 
        public Dictionary<string, string> m_apiDomains = new Dictionary<string, string>();
        [JsonProperty("action")] 
        public Dictionary<string, string> m_action = new Dictionary<string, string>();
        [JsonProperty("store")] 
        public Dictionary<string, string> m_store = new Dictionary<string, string>();
         #endregion
    }
}
