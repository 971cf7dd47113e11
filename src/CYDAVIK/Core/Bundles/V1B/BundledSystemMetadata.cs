using CYDAVIK.Core.V1.Frameworks.Serialization.PHP;
using Newtonsoft.Json;

namespace CYDAVIK.Core.Bundles.V1B
{
    /// <summary>
    /// This object holds meta-data about the bundled system itself
    /// </summary>
    [System.Serializable]
    public class BundledSystemMetadata
    {
        /// <summary>
        /// Target platform of the bundled system
        /// </summary>
        [PhpProperty("platform")]
        [JsonProperty("platform")]
        public Platform m_platform;

        /// <summary>
        /// Identifier of the site area the system belongs to
        /// </summary>
        [JsonProperty("site_area")]
        [PhpProperty("site_area")]
        public uint m_siteArea;

        /// <summary>
        /// Whether the bundled system is required
        /// </summary>
        [PhpProperty("is_required")]
        [JsonProperty("is_required")]
        public bool m_isRequired;

        /// <summary>
        /// Storage priority of the bundled system
        /// </summary>
        [JsonProperty("storage_priority")]
        [PhpProperty("storage_priority")]
        public int m_storagePriority;
    }
}
