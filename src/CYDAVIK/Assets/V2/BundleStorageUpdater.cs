/*
 * Preloads a set of UI bundles during the after-login step. A caller reads
 * GetUpdatedElementAfterLoginCount and waits on each index, and each wait loads that bundle's
 * GameObject through BundleStorage.instance. Awake fills default bundle names when both inspector
 * lists are empty, and Start loads the bundle info storage for the current default source ahead of
 * time.
 */
namespace CYDAVIK.Assets.V2 {
	
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class BundleStorageUpdater : MonoBehaviour, IUpdateAfterLogin  {

		public static BundleStorageUpdater instance { get; private set; }

		public List<string> preloadedBundlesInLoadingScreen;
		public List<string> preloadedBundlesInBackground;

		void Awake(){
			instance = this;
			// Defaults apply only when both lists are empty; if either list has entries, both are
			// kept as set in the inspector.
			if (preloadedBundlesInLoadingScreen.Count == 0 && preloadedBundlesInBackground.Count == 0) 
			{
				InitDefault();
				Debug.Log("There are no Preloaded Bundles in loading screen. Assigning default value");
			}
		}

		void InitDefault()
		{
			preloadedBundlesInLoadingScreen = new List<string>();
			preloadedBundlesInLoadingScreen.Add("ShellUI");
			preloadedBundlesInLoadingScreen.Add("StudentHomeLandingUI");
            
            preloadedBundlesInBackground = new List<string>();
            preloadedBundlesInBackground.Add("ZooUI");
            preloadedBundlesInBackground.Add("FarmUI");
		}
		void Start()
		{
		   AssetSourceType recommendedSource = AssetPathConfig.instance.GetCurrentDefaultSource();
		    // Only bundle sources use the info storage, because PREFAB_FOR_BUNDLE_ONLY requests
		    // are served from Resources.
		    if(recommendedSource!= AssetSourceType.PREFAB_FOR_BUNDLE_ONLY)
		    {
		        AssetBundleVariantSelector.instance.GetOrLoadBundleInfoStorage(recommendedSource);
		    }
		}

		public IEnumerator PrepareUpdateAfterLogin() {
			yield break;
		}

		public int GetUpdatedElementAfterLoginCount() {
			return preloadedBundlesInLoadingScreen.Count;
		}
		
		public IEnumerator WaitForResourcesUpdateAfterLogin(int resIndex) {
			yield return BundleStorage.instance.WaitForGameObject(preloadedBundlesInLoadingScreen[resIndex]);
		}
		
	}
}
