using System;
using Newtonsoft.Json;

namespace CYDAVIK.Core.V1.Bundles
{
    /// <summary>
    /// This object holds meta-data about the bundled system itself, along
    /// with the <see cref="BundlePackageMetadata"/> for all packages the system
    /// contains
    /// </summary>
    [System.Serializable]
    public class BundledSystemContainer
    {
        [JsonProperty("manifest")]
        public BundledSystemManifest m_manifest;

        [JsonProperty("metadata")]
        public BundledSystemMetadata m_metadata;
        public void Initialize(BundledSystemManifest manifest, BundledSystemMetadata metadata)
        {
            m_manifest = manifest;
            m_metadata = metadata;
        }
    }

    /// <summary>
    /// This object holds meta-data about the bundled system itself
    /// </summary>
    [System.Serializable]
    public class BundledSystemMetadata
    {
        /// <summary>
        /// This is the target platform of the bundled system.
        /// </summary>
        [JsonProperty("platform")]
        public Platform m_platform;

        /// <summary>
        /// This is a unique <see cref="uint"/> identifier
        /// for the system. Commonly known as the branchId
        /// </summary>
        [JsonProperty("site_area")]
        public uint m_siteArea;

        /// <summary>
        /// Whether the bundled system is required.
        /// </summary>
        [JsonProperty("is_required")]
        public bool m_isRequired;

        /// <summary>
        /// The storage priority of the bundled system.
        /// </summary>
        [JsonProperty("storage_priority")]
        public int m_storagePriority;

    }
}
