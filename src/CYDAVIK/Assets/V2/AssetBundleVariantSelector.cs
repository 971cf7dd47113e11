/*
 * Turns a bundle name into a full bundle path by choosing among variant folders for the resolved
 * asset source. One lazily created instance serves all callers. SelectBundleName resolves the
 * source through AssetPathConfig, builds perfect-match and default folder lists, keeps those that
 * exist, and appends the bundle name to the joined folders. Failures are logged or tracked and
 * give null instead of an exception.
 */
using System.Collections.Generic;
using CYDAVIK.Error.V1;
using UnityEngine;

namespace CYDAVIK.Assets.V2 {
	public class AssetBundleVariantSelector : VariantSelector {

        static AssetBundleVariantSelector m_instance;

        private AssetBundleVariantSelector ()
        {
            
        }
        
         public static AssetBundleVariantSelector instance
        {
            get
            {
                if ( m_instance == null )
                {
                    m_instance = new AssetBundleVariantSelector();    
                }
                return m_instance;
            }
        }
        ////////////////////////// SELECT PATH ///////////////////////////////////////////////

        public string SelectBundleName(string bundleName, string assetName = null,  AssetSourceType recomendedSource = AssetSourceType.REGULAR )
        {
            try
            {
                if (assetName == null)
                {
                    assetName = AssetBundleRequest.ExtractDefaultAssetName(bundleName);
                }

                // REGULAR becomes the current default source for editor or player; an explicit
                // source is kept, except that BUNDLE_FROM_LOCAL_REPOSITORY becomes BUNDLE_FROM_CDN
                // outside the editor.
                AssetSourceType targetAssetsSourceToCheck = AssetPathConfig.instance.DetectTargetAssetsSource(recomendedSource);

                // setup list of variants to count path
                List<string> perfectmatchNamesList = GetPerfectMatchNamesList(bundleName, targetAssetsSourceToCheck);
                List<string> defaultsMatchNamesList = GetDefaultMatchNamesList(targetAssetsSourceToCheck);
                List<string> resultFolders = GetExistedMatchNamesList(perfectmatchNamesList, defaultsMatchNamesList, bundleName, assetName, targetAssetsSourceToCheck);

                // Null means no candidate folder matched, so the caller gets null and a logged
                // error rather than a guessed path.
                if (resultFolders == null)
                {
                    Debug.LogError("Can not find bundle for key = " + bundleName);
                    return null;
                }

                return ListToPath(resultFolders) + "/" + bundleName;
            }
            catch ( System.Exception e )
            {
                // The error is tracked under the bundle@asset key, then control falls through to
                // the final return null.
                var msg = GetType().Name + ": We have error when we select keyName =  " + bundleName + "@" + assetName;
                ErrorHandler.TrackError(
                    ErrorCategory.ERROR, 
                    "OnSelectBundle",
                    bundleName,
                    msg,
                    e);
            }
            return null;
        }     
    }
}
