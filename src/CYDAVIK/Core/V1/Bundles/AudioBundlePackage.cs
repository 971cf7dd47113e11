/*
 * Declares an audio bundle package type that adds nothing to BundlePackage.
 */
namespace CYDAVIK.Core.V1.Bundles
{
    public class AudioBundlePackage : BundlePackage
    {

    }
}
