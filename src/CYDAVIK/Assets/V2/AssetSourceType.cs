/*
 * Where an asset or bundle is taken from: REGULAR lets AssetPathConfig pick its default source; the
 * others name Resources folders (build-only prefabs, prefabs standing in for bundles), the bundle
 * folders of the local repository, a sandbox or the CDN, the web, or the bundle API.
 */
namespace CYDAVIK.Assets.V2
{
    public enum AssetSourceType
    {
        REGULAR,
        PREFAB_FOR_BUNDLE_ONLY,
        BUNDLE_FROM_LOCAL_REPOSITORY,
        BUNDLE_FROM_MY_SANDBOX,
        BUNDLE_FROM_CDN,
        RESOURCES_ALWAYS_IN_BUILD,
        LOAD_FROM_WEB,
        LOAD_FROM_API
    }
}
