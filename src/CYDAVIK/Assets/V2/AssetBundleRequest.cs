/*
 * Carries the parameters of one asset request: bundle and asset names, recommended and target
 * source, sender, variant, version and loading flags. When no asset name is given, the constructor
 * takes it from the bundle name through ExtractDefaultAssetName, which AssetBundleVariantSelector
 * reuses for the same default.
 */
using CYDAVIK.Bundles.V2;
using System;

namespace CYDAVIK.Assets.V2 {
    public class AssetBundleRequest {

        public AssetBundleRequest(string bundleName, string assetName, AssetSourceType recomendedAssetBundleSource, object sender)
        {
            this.bundleName = bundleName;   
            this.assetName = assetName;
            // Only null triggers the fallback, so "Pages/ShoppingPlazaLandingUI" yields
            // "ShoppingPlazaLandingUI"; an empty string is kept as given.
            if(assetName == null)
            {
                this.assetName = ExtractDefaultAssetName(bundleName);
            }
            this.recomendedAssetBundleSource = recomendedAssetBundleSource;
            this.sender = sender;
        }

        public BundleDescription bundleDescriptionWhenBuild { get; set; }
        public string variant { get; set; }
        public string fullPath { get; set; }
        public string bundleName { get; set; }

        public string assetName { get; set; }
        public string perfectMatch { get; set; }
        public AssetSourceType recomendedAssetBundleSource { get; set; }
        public AssetSourceType targetAssetBundleSource { get; set; }
        public object sender { get; set; }
        public bool inBackground { get; set; }
        public bool loadBundleOnlyDoNotInstantiate { get; set; }
        public int bundleVersionCode { get; set; }

        /// <summary>
        /// Returns the text after the last '/', or the whole name when it has no slash; "a/b/"
        /// gives an empty string, and a null name throws from Contains.
        /// </summary>
        public static string ExtractDefaultAssetName(string bundleName)
        {
            string assetName = null;
            if (!bundleName.Contains("/"))
            {
                assetName = bundleName;
            }
            else
            {
                var parts = bundleName.Split(new char[] { '/' });
                assetName = parts[parts.Length - 1];
            }
            return assetName;
        }
    } //AssetBundleRequest
} // CYDAVIK.Assets.V2
