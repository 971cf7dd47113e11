/*
 * Plain data that describes one asset to load: its life cycle, source, partial path, bundle keys
 * and variant. The bundle version starts at 1.
 */
namespace CYDAVIK.DalneTia.AssetLoader
{
    public class AssetLoadRequest
    {
        public AssetLifeCycleType m_assetLifeCycle;
        public AssetSource m_source;
        public string m_partialAssetPath;
        public string m_assetBundleKey;
        public string m_variant;
        public string m_bundleKey;
        public int m_bundleVersion = 1;
    }
}
