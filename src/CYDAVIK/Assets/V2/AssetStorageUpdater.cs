/*
 * Keeps two lists of asset names, one for the after-login update and one for the after-server-init
 * update. The count methods and indexed waits read whatever the last Prepare call left in the
 * matching list, so Prepare has to run first. Each Prepare call replaces its list with a new one
 * before collecting differences for the !ForBuildAndServer and !ForServer folders, so calling it
 * again does not add to earlier results. After-login entries are loaded one at a time through
 * BundleStorage.instance.
 */
namespace CYDAVIK.Assets.V2 {
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class AssetStorageUpdater : MonoBehaviour, IUpdateAfterLogin, IUpdateAfterServerInit {

		/// <summary>
		/// Set in Awake, so the last AssetStorageUpdater to wake becomes the shared instance.
		/// </summary>
		public static AssetStorageUpdater instance { get; private set; }

		List<string> assetsForUpdateAfterLogin = new List<string>();
		List<string> assetsForUpdateAfterServerInit = new List<string>();
		void Awake(){
			instance = this;
		}

		void ClearTempAssets(){
			CleaFolderInPD("!SyncronizedAssets/!ForBuildAndServer/!AssetsSyncByRequestTemporary/");
			CleaFolderInPD("!SyncronizedAssets/!ForServer/!AssetsSyncByRequestTemporary/");
		}

		void CleaFolderInPD(string pathInPD){

		}
		
		public IEnumerator PrepareUpdateAfterLogin() {
			assetsForUpdateAfterLogin = new List<string>();
			CollectDiffrenceBetweenRemoteAndPD("!ForBuildAndServer/!AssetsSyncAfterLogin");
			CollectDiffrenceBetweenRemoteAndPD("!ForServer/!AssetsSyncAfterLogin");
			yield break;
		}

		void CollectDiffrenceBetweenRemoteAndPD(string path){

		}



		public IEnumerator WaitForLoadResourcesList(string path, StreamingAssetsSourceType sourceType){
			yield break;																											 
		
		}
		
		public int GetUpdatedElementAfterLoginCount() {
			return assetsForUpdateAfterLogin.Count;
		}
		
		/// <summary>
		/// resIndex must be from zero to GetUpdatedElementAfterLoginCount() minus one, or the list
		/// indexer throws; the coroutine yields until BundleStorage has loaded that name.
		/// </summary>
		public IEnumerator	WaitForResourcesUpdateAfterLogin(int resIndex) {
			yield return BundleStorage.instance.WaitForGameObject(assetsForUpdateAfterLogin[resIndex]);
		}
		
		public IEnumerator PrepareUpdateAfterServerInit() {
			
			// The six resource lists are awaited one after another in this order, and only then is
			// the list reset and refilled.
			yield return WaitForLoadResourcesList("!ForBuild/StreamingAssets.json", StreamingAssetsSourceType.SA_IN_BUILD);
			yield return WaitForLoadResourcesList("!ForBuildAndServer/StreamingAssets.json", StreamingAssetsSourceType.SA_REMOTE);
			yield return WaitForLoadResourcesList("!ForBuildAndServer/StreamingAssets.json", StreamingAssetsSourceType.SA_IN_PD);
			yield return WaitForLoadResourcesList("!ForBuildAndServer/StreamingAssets.json", StreamingAssetsSourceType.SA_IN_BUILD);
			yield return WaitForLoadResourcesList("!ForServer/StreamingAssets.json", StreamingAssetsSourceType.SA_IN_PD);
			yield return WaitForLoadResourcesList("!ForServer/StreamingAssets.json", StreamingAssetsSourceType.SA_REMOTE);

			assetsForUpdateAfterServerInit = new List<string>();
			CollectDiffrenceBetweenRemoteAndPD("!ForBuildAndServer/!AssetsSyncAfterServerInit");
			CollectDiffrenceBetweenRemoteAndPD("!ForServer/!AssetsSyncAfterServerInit");
		}
		
		public int GetUpdatedElementAfterServerInitCount() {
			return assetsForUpdateAfterServerInit.Count;
		}
		
		public IEnumerator WaitForResourcesUpdateAfterServerInit(int resIndex) {
			yield break;
		}
	}
}
