/*
 * Picks the folder variant for a bundle or prefab from six path parts: platform, language,
 * country, image resolution, event and A/B variant. GetPerfectMatchNamesList takes these from user
 * data, and GetDefaultMatchNamesList supplies fixed fallbacks. GetExistedMatchNamesList then walks
 * bitmask indices in CombinePathBinary, which decide which parts fall back, and returns the first
 * combination whose file exists. For bundle sources, existence is checked against an
 * AssetInfoStorage per source, loaded lazily from a bundle-names file and cached in fields. For
 * the prefab source it is checked with Resources.Load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.WebServices.V1.Network;
using CYDAVIK.DalneTia.UserData;

namespace CYDAVIK.Assets.V2
{
	public class VariantSelector
	{
		/// <summary>
		/// Bounds the search loop to indices 0–31. Those indices set only bits 0–4, so bit 5 (the
		/// platform part) always stays zero.
		/// </summary>
		private const int MAX_VARIANT_COUNT = 32;
		/// <summary>
		/// One cached storage per bundle source, written by SetBundleInfoStorage and null until
		/// GetOrLoadBundleInfoStorage first loads that source.
		/// </summary>
		private AssetInfoStorage bundleInfoStorageLocalBundles;
		private AssetInfoStorage bundleInfoStorageCDN;
		private AssetInfoStorage bundleInfoStorageSandbox;
        /// <summary>
        /// Cached fallback list, reused while its first entry equals the platform entry the current
        /// source needs.
        /// </summary>
        protected List<string> defaultMatch=null;
        public VariantSelector()
        {
        }

        /// <summary>
        /// The order of parts must match GetDefaultMatchNamesList, because CombinePathBinary swaps
        /// entries by index k between the two lists.
        /// </summary>
        public List<string> GetPerfectMatchNamesList(string bundleName,AssetSourceType assetSource)
        {
            List<string> outList = new List<string>();
            if (assetSource == AssetSourceType.PREFAB_FOR_BUNDLE_ONLY)
                outList.Add("AnyPlatform");
            else
                outList.Add(AssetPathConfig.instance.plafformFolderName);
            
            outList.Add(UserDataManager.instance.nativeUserLanguage); //user language want override in account/settings
            outList.Add(UserDataManager.instance.country);
            outList.Add(UserDataManager.instance.imageResolution);
            outList.Add(AssetEventSelector.instance.DetectEvent(bundleName));
            outList.Add(UserDataManager.instance.abTestingVariant);
            return outList;
        }
        
        public List<string> GetDefaultMatchNamesList(AssetSourceType assetSource)
        {
            string platformEntry = assetSource == AssetSourceType.PREFAB_FOR_BUNDLE_ONLY
                ? "AnyPlatform"
                : AssetPathConfig.instance.plafformFolderName;
            // Switching between the prefab source and a bundle source changes the first entry and
            // forces a rebuild. Otherwise the same list object is handed back, so a caller that
            // edits it changes the cache.
            if (defaultMatch != null && defaultMatch.Count > 0 && defaultMatch[0] == platformEntry)
            {
                return defaultMatch;
            }

            defaultMatch = new List<string>();
            if (assetSource == AssetSourceType.PREFAB_FOR_BUNDLE_ONLY)
                defaultMatch.Add("AnyPlatform");
            else
                defaultMatch.Add(AssetPathConfig.instance.plafformFolderName);

            defaultMatch.Add("international");
            defaultMatch.Add("AnyCountry");
            defaultMatch.Add("sdpi");
            defaultMatch.Add("NoEvent");
            defaultMatch.Add("NoRotation");
            return defaultMatch;
        }       
     
        /// <summary>
        /// Index 0 is the full perfect match, so it wins whenever it exists. If none of the 32
        /// combinations exists, the errors are logged and null is returned.
        /// </summary>
        public List<string> GetExistedMatchNamesList(List<string> perfectMatch, List<string> defaultMatch,
                                                     string bundleName, string assetName,
		                                             AssetSourceType targetAsserSource)
        {
            List<string> result = new List<string>(); 
            for (int variant=0; variant<MAX_VARIANT_COUNT; variant++)
            {
                result = CombinePathBinary(perfectMatch,defaultMatch,variant,targetAsserSource);
                bool isBundleExist = IsBundleFileExist(result,bundleName,assetName,targetAsserSource);
                if (isBundleExist)
                {
                    return result;
                }
            }
            Debug.LogError("If we are here that bundle/refab do not exist for keyName =  " + bundleName);
            Debug.LogError("perfectMatch =  " + ListToPath(perfectMatch));
            Debug.LogError("defaultMatch =  " + ListToPath(defaultMatch));
            return null;
        }


        /// <summary>
        /// Bit (5-k) of variantIndex set means part k comes from defaultMatch. Example:
        /// variantIndex 3 (binary 000011) sets bits 0 and 1, so k=5 and k=4 take "NoRotation" and
        /// "NoEvent" while the first four parts stay perfect. defaultMatch must have at least as
        /// many entries as perfectMatch.
        /// </summary>
        public List<string> CombinePathBinary(List<string> perfectMatch, List<string>defaultMatch,int variantIndex,AssetSourceType assetSource)
        {
            if (variantIndex == 0)
            {
                return perfectMatch;
            }
            if (variantIndex == MAX_VARIANT_COUNT)
            {
                return defaultMatch;
            }
            List<string> outList = new List<string>();
            for (int k=0;k<perfectMatch.Count;k++)
            {
                int oneBit = (variantIndex >> (5-k)) % 2;
                bool needTakeFromDefault = (oneBit == 1);
                outList.Add( needTakeFromDefault ? defaultMatch[k] : perfectMatch[k]);
            }
            return outList;
        }
        
        /// <summary>
        /// Replaces the last countOfDefaultParts parts with defaults. Example: with six parts and
        /// count 2, i=4 gives 6-4=2, which is not greater than 2, so indices 4 and 5 come from
        /// defaultMatch.
        /// </summary>
        public List<string> ConbinePath(List<string> perfectMatch, List<string>defaultMatch,int countOfDefaultParts,AssetSourceType assetSource)
        {
            if (countOfDefaultParts == 0)
            {
                return perfectMatch;
            }
            if (countOfDefaultParts == defaultMatch.Count)
            {
                return defaultMatch;
            }
            List<string> outList = new List<string>();
            for (int i = 0; i < perfectMatch.Count; i++)
            {
                bool needTakeFromPerfect = perfectMatch.Count-i > countOfDefaultParts;
                outList.Add(needTakeFromPerfect ? perfectMatch[i] : defaultMatch[i]);
            }
            return outList;
        }
        
        /// <summary>
        /// Joins with "/" and adds no leading or trailing slash. An empty list gives an empty
        /// string, and a single entry is returned unchanged.
        /// </summary>
        public string ListToPath(List<string> list)
        {
            string pathDivider = "/";
            if (list.Count == 0)
            { 
                return string.Empty; 
            }
            string path = list[0];
            for (int i = 1; i < list.Count; i++)
            {
                path += pathDivider + list[i];
            }
            return path;
        }

		/// <summary>
		/// Loads the bundle-names file only on a cache miss. For the local repository it reads from
		/// the file system, and for any other source it reads through the network wrapper. A source
		/// with no cache slot is never stored, so it reloads on every call.
		/// </summary>
		public AssetInfoStorage GetOrLoadBundleInfoStorage( AssetSourceType assetSource )
		{
			AssetInfoStorage bundleInfoStorage = GetBundleInfoStorage( assetSource );

			if( bundleInfoStorage != null )
				return bundleInfoStorage;

			string fullbundlePath = AssetPathConfig.instance.GetFullAssetBundlePath( AssetPathConfig.instance.plafformFolderName + "/" + AssetPathConfig.instance.assetBundlesFileName, assetSource );

			string bundleNamesText = null;

			if( assetSource == AssetSourceType.BUNDLE_FROM_LOCAL_REPOSITORY )
			{
				bundleNamesText = FileSystem.instance.GetFileContent( fullbundlePath );
			}
			else
			{
				bundleNamesText = NetworkWrapper.instance.GetFileContent( fullbundlePath );
			}

			Debug.Log( "Full asset bundle path = " + fullbundlePath + "\nFile with bundle names = " + bundleNamesText );

			AssetInfoStorage storage = new AssetInfoStorage( bundleNamesText ); //need take this call before separate.

			SetBundleInfoStorage( storage, assetSource );

			return storage;
		}

		public void SetBundleInfoStorage( AssetInfoStorage bundleInfoStorage, AssetSourceType assetSource )
		{
			if( assetSource == AssetSourceType.BUNDLE_FROM_LOCAL_REPOSITORY )
				bundleInfoStorageLocalBundles = bundleInfoStorage;
			
			if( assetSource == AssetSourceType.BUNDLE_FROM_MY_SANDBOX )
				bundleInfoStorageSandbox = bundleInfoStorage;
			
			if( assetSource == AssetSourceType.BUNDLE_FROM_CDN )
				bundleInfoStorageCDN = bundleInfoStorage;
		}

		public AssetInfoStorage GetBundleInfoStorage( AssetSourceType assetSource )
		{
			if( assetSource == AssetSourceType.BUNDLE_FROM_LOCAL_REPOSITORY )
				return bundleInfoStorageLocalBundles;
			
			if( assetSource == AssetSourceType.BUNDLE_FROM_MY_SANDBOX )
				return bundleInfoStorageSandbox;
			
			if( assetSource == AssetSourceType.BUNDLE_FROM_CDN )
				return bundleInfoStorageCDN;

			return null;
		}

		/// <summary>
		/// Builds the path as the joined parts plus "/keyName". Only the prefab source appends
		/// "/assetName".
		/// </summary>
		private bool IsBundleFileExist( List<string> pathParts, string keyName, string assetName, AssetSourceType targetAssetBundleSource )
		{
			String fullPath = ListToPath(pathParts) + "/" + keyName;
			if (targetAssetBundleSource == AssetSourceType.PREFAB_FOR_BUNDLE_ONLY) {
				fullPath = fullPath + "/" + assetName;
			}
			bool isExist = IsFileExist( fullPath, targetAssetBundleSource );
			return isExist;
		}

		/// <summary>
		/// Any source other than the three bundle sources and the prefab source returns false.
		/// </summary>
		private bool IsFileExist( String fullPath, AssetSourceType targetAssetBundleSources )
		{
			bool isExist = false;

			if( ( targetAssetBundleSources == AssetSourceType.BUNDLE_FROM_LOCAL_REPOSITORY ) ||
				( targetAssetBundleSources == AssetSourceType.BUNDLE_FROM_CDN ) ||
				( targetAssetBundleSources == AssetSourceType.BUNDLE_FROM_MY_SANDBOX ) )
			{
				AssetInfoStorage storage = GetOrLoadBundleInfoStorage( targetAssetBundleSources );

				if( storage == null )
				{
					Debug.LogError( "BundleInfoStorage is null for source assetSource = " + targetAssetBundleSources +
					               " regenarate this json file in <YourAssetsSource>/AssetBundles/!PrefabsForBundlesOnly/Android/AssetBundles.json");
					isExist = false;
					return isExist;
				}

				isExist = storage.IsFileExist( fullPath );
			}
			else if( targetAssetBundleSources == AssetSourceType.PREFAB_FOR_BUNDLE_ONLY )
			{
				// For the prefab source, existence means Resources.Load finds an asset at the
				// resolved path.
				var prefab = Resources.Load( AssetPathConfig.instance.GetFullAssetBundlePath( fullPath, targetAssetBundleSources ) );

				if( prefab != null )
				{
					isExist = true;
				}
			}

			return isExist;
		}
	}
}
