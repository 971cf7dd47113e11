/*
 * The kind of asset a ChangeAllAssetsDownloadingProgress message reports on. No sender names a
 * kind yet.
 */
namespace CYDAVIK.DalneTia
{
    public enum DownloadedAssetType
    {
    }
}
