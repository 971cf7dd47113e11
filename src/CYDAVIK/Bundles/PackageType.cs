/*
 * How long a downloaded bundle is kept: PERMANENT bundles go through the download cache,
 * TEMPORARY ones are fetched from the web each time. Shared by the V1, V1B and V2 bundle loaders.
 */
namespace CYDAVIK
{
    public enum PackageType
    {
        PERMANENT,
        TEMPORARY
    }
}
