/*
 * Data classes for the bundle manifest: BundleManifest describes one downloadable bundle, and
 * BundleManifestPayload maps the JSON fields bundle_paths and bundle_info onto dictionaries
 * through Newtonsoft.Json.
 */
namespace CYDAVIK.Bundles.V2
{
    using System;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class BundleManifest
    {
        public string Name { get; set; }
        public string Key { get; set; }
        public string Url { get; set; }
        public bool IsRequired { get; set; }
        public int StoragePriority { get; set; }
        public uint Crc { get; set; }
        public int Version { get; set; }
        public PackageType PackageType { get; set; }
        public string[] labels { get; set; }
        public bool isPermanent { get; set; }
        public string variance { get; set; }
    }

    public class BundleManifestPayload
    {
        [JsonProperty("bundle_paths")]
        public Dictionary<string, string> m_bundlePaths;

        [JsonProperty("bundle_info")]
        public Dictionary<string, Dictionary<string, BundleManifest>> m_bundleInfo;
    }
}
