/*
 * Payload of the bundle service: bundle_paths maps keys to path strings, and bundle_info maps keys
 * to a BundleInfo whose manifest field deserializes into the V1B BundledSystemManifest.
 */
using System.Collections.Generic;
using CYDAVIK.Core.Bundles.V1B;
using Newtonsoft.Json;

namespace CYDAVIK.WebServices.V1
{
    /// <summary>
    /// Models a successful response from the bundle service.
    /// </summary>
    public class BundledSystemPayload : Payload
    {
        [JsonProperty("bundle_paths")]
        public Dictionary<string, string> m_bundlePaths;

        [JsonProperty("bundle_info")]
        public Dictionary<string, BundleInfo> m_bundleInfo;
    }

    public class BundleInfo
    {
        [JsonProperty("manifest")]
        public BundledSystemManifest m_manifest;
    }
}
