/*
 * Where DynamicAssetLoader takes an asset from: a Resources folder (build-only prefabs, or prefabs
 * standing in for bundles), the web, or a bundle from the CDN, public html, the local repository or
 * a sandbox.
 */
namespace CYDAVIK.DalneTia.AssetLoader
{
    public enum AssetSource
    {
        RESOURCES_ALWAYS_IN_BUILD,
        PREFAB_FOR_BUNDLE_ONLY,
        LOAD_FROM_WEB,
        BUNDLE_FROM_CDN,
        BUNDLE_FROM_PUBLIC_HTML,
        BUNDLE_FROM_LOCAL_REPOSITORY,
        BUNDLE_FROM_MY_SANDBOX
    }
}
