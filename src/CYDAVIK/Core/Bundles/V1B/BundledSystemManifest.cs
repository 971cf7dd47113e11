using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYDAVIK.Core.Bundles.V1B
{
    /// <summary>
    /// Holds the <see cref="BundlePackageMetadata"/> for all packages of a
    /// bundled system, along with the system's own metadata
    /// </summary>
    [System.Serializable]
    public class BundledSystemManifest
    {
        /// <summary>
        /// Metadata of every package in the system
        /// </summary>
        [JsonProperty("packages")]
        public List<BundlePackageMetadata> m_packages;

        /// <summary>
        /// Metadata of the bundled system itself
        /// </summary>
        [JsonProperty("metadata")]
        public BundledSystemMetadata m_metadata;

        public BundledSystemManifest()
        {
            m_packages = new List<BundlePackageMetadata>();
        }
    }
}
