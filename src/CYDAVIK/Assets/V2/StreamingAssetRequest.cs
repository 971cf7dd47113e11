/*
 * Holds the state of one streaming asset request. The constructor stores the asset name,
 * recommended source and sender; the other properties, such as variant, full path, target source
 * and build-time description, are left unset and can be assigned later.
 */
namespace CYDAVIK.Assets.V2 {
	using CYDAVIK.Bundles.V2;

	public class StreamingAssetRequest   {

		public StreamingAssetRequest(string assetName, StreamingAssetsSource recomendedAssetBundleSource, object sender){
			this.assetName = assetName;
			this.recomendedAssetBundleSource = recomendedAssetBundleSource;
			this.sender = sender;
		}

		public BundleDescription bundleDescriptionWhenBuild{get; set;}

		public string variant{get; set;}
		public string fullPath{get; set;}
		public string bundleName{get; set;}
		public string assetName{get; set;}
		public string perfectMatch{get; set;}
		public StreamingAssetsSource recomendedAssetBundleSource{get; set;}
		public StreamingAssetsSource targetAssetBundleSource{get; set;}
		public object sender{get; set;}
	}
}
