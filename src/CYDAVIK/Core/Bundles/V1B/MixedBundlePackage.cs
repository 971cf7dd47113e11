/*
 * Empty BundlePackage subclass that BundleManager reads for MIXED content bundles.
 */
namespace CYDAVIK.Core.Bundles.V1B
{
    public class MixedBundlePackage : BundlePackage
    {
    }
}
