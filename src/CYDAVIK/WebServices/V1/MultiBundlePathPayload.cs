using System.Collections.Generic;
using CYDAVIK.Core.Bundles.V1B;
using UnityEngine;
using Newtonsoft.Json;

namespace CYDAVIK.WebServices.V1
{
    /// <summary>
    /// This is the payload for the experimental
    /// GetBundles service
    /// </summary>
    public class MultiBundlePathPayload : Payload
    {
        [JsonProperty("bundle_paths")]
        public Dictionary<string, string> m_bundlePaths;

        [JsonProperty("bundle_info")]
        public Dictionary<string, BundledSystemContainer> m_bundleInfo;
    }
}
