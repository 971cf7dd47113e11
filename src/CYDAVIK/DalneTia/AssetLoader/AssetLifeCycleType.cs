/*
 * Whether an object DynamicAssetLoader instantiates lives with its scene or persists across scene
 * loads.
 */
namespace CYDAVIK.DalneTia.AssetLoader
{
    public enum AssetLifeCycleType
    {
        REGULAR,
        PERSISTENT
    }
}
