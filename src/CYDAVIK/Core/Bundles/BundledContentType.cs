/*
 * The content of a bundle package, which names the BundlePackage component its main prefab holds.
 * Shared by the V1 and V1B bundle loaders.
 */
namespace CYDAVIK.Core
{
    public enum BundledContentType
    {
        AUDIO,
        LAYOUT,
        TEXTURE,
        VIDEO,
        MIXED
    }
}
