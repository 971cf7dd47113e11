using Newtonsoft.Json;

namespace CYDAVIK.Core.Bundles.V1B
{
    /// <summary>
    /// Wraps the <see cref="BundledSystemManifest"/> of a bundled system
    /// </summary>
    [System.Serializable]
    public class BundledSystemContainer
    {
        [JsonProperty("manifest")]
        public BundledSystemManifest m_manifest;

        public void Initialize(BundledSystemManifest manifest, BundledSystemMetadata metadata)
        {
            m_manifest = manifest;
            m_manifest.m_metadata = metadata;
        }
    }
}
