/*
 * Empty BundlePackage subclass that BundleManager reads for TEXTURE content bundles.
 */
namespace CYDAVIK.Core.Bundles.V1B
{
    public class TextureBundlePackage : BundlePackage
    {
    }
}
