/*
 * Payload whose asset_info JSON object deserializes into a dictionary of string-to-string
 * dictionaries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CYDAVIK.WebServices.V1
{
    public class AssetPathPayload : Payload
    {
        [JsonProperty("asset_info")]
        public Dictionary<string, Dictionary<string, string>> assetInfo;
    }
}
