/*
 * Progress message for asset downloads: it names the asset type now loading and a float part
 * loaded for that type. Both properties are settable, so an instance made with the parameterless
 * constructor can be filled afterwards.
 */
namespace CYDAVIK.DalneTia
{
    using CYDAVIK.Core.Synapse.V1;
    
    public class ChangeAllAssetsDownloadingProgress : SynapseCommand
    {
        public ChangeAllAssetsDownloadingProgress() { }

        public ChangeAllAssetsDownloadingProgress(DownloadedAssetType whatAssetTypeLoadedNow, float whatPartIsLoadedOfThisFileType)
        {
            this.whatAssetTypeLoadedNow = whatAssetTypeLoadedNow;
            this.whatPartIsLoadedOfThisFileType = whatPartIsLoadedOfThisFileType;
        }

        public float whatPartIsLoadedOfThisFileType { get; set; }
        public DownloadedAssetType whatAssetTypeLoadedNow { get; set; }
    }
}
