using CYDAVIK.Core.V1.Bundles.DataTree;

namespace CYDAVIK.Core.V1.Bundles
{
    public class AudioBundlePackage : BundlePackage
    {

    }
}
