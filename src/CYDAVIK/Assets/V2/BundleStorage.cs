/*
 * Loads Unity objects by bundle name from a source chosen by AssetPathConfig: Resources folders in
 * the build, AssetBundles that are downloaded or cached, or bundles located through a web API
 * manifest. Callers start a load with GetUnityObject or GetInstantiatedGameObject, or yield on
 * WaitForGameObject, WaitForUnityObject or WaitAssetFromBundle inside their own coroutines. The
 * load paths report back through a callback with a success flag, the object and the
 * AssetBundleRequest that records how the load was resolved. Most paths wrap the caller's callback
 * in try/catch, so its exceptions are tracked or logged rather than ending the coroutine.
 */
namespace CYDAVIK.Assets.V2 {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using CYDAVIK.Bundles.V2;
	using CYDAVIK.Core.V1.Scenes;
	using CYDAVIK.Error.V1;
	using CYDAVIK.Fonts.V1;
	using CYDAVIK.WebServices.V1;
	using Newtonsoft.Json;
	using UnityEngine;
	
	public class BundleStorage : MonoBehaviour {

		/// <summary>
		/// Sent as the second element of the argument array that DownloadAndLoadBundle posts.
		/// </summary>
		public const int BUNDLE_VERSION_CODE = 1;
		public const string BUNDLE_PATH_ENDPOINT = "unity_get_bundles";
		/// <summary>
		/// Used as the variant for every web API request made through WaitAssetFromBundle.
		/// </summary>
		public const string BUNDLE_VARIANT = "THIS_VERSIONS_VARIANT";
		/// <summary>
		/// Name of the form field that carries the JSON-serialized argument array.
		/// </summary>
		public const string API_ENDPOINT_ARGUMENTS = "arguments";


		public static BundleStorage instance { get; private set; }

		void Awake(){

			instance = this;

		}
		

		public delegate void GetGameObjectCallback(bool isSuccess, GameObject gameObject, AssetBundleRequest request);
		/// <summary>
		/// Lets a caller wait on a load inside its own coroutine. The wrapper callback gives the
		/// caller a fresh Instantiate copy of the loaded GameObject, and only when a callback was
		/// passed; with no callback nothing is instantiated and the coroutine only waits for the
		/// load.
		/// </summary>
		public IEnumerator WaitForGameObject(string bundleName, GetGameObjectCallback callback = null, string assetNameOrEmptyIfSameAsBundleName = null, object sender = null, bool inBackground = false, bool loadBundleOnlyDoNotInstantiate = false, AssetSourceType recomendedSource = AssetSourceType.REGULAR){
			
			bool unityObjectRetrieved = false;
			// The WaitUntil keeps this coroutine suspended until the wrapper callback has run.
			var waitUntil = new WaitUntil(()=> {return unityObjectRetrieved;});
			GetUnityObjectCallback<GameObject> unityObjectCallback = delegate(bool isSuccess, GameObject gameObject, AssetBundleRequest request) {
				if(callback != null) callback(isSuccess, gameObject != null ? Instantiate(gameObject) : null, request);
				unityObjectRetrieved = true;
			};
			yield return WaitForUnityObject<GameObject>(bundleName, unityObjectCallback, assetNameOrEmptyIfSameAsBundleName, sender, inBackground, loadBundleOnlyDoNotInstantiate, recomendedSource);
			yield return waitUntil;
		}

		public IEnumerator WaitForUnityObject<T>(string bundleName, GetUnityObjectCallback<T> callback, string assetNameOrEmptyIfSameAsBundleName = null, object sender = null, bool inBackground = false, bool loadBundleOnlyDoNotInstantiate = false, AssetSourceType recomendedSource = AssetSourceType.REGULAR) where T : UnityEngine.Object {

			// This request object is passed through every later step and handed to the callback,
			// so its source, variant and fullPath fields show how the load was resolved.
			AssetBundleRequest requestInfo = new AssetBundleRequest(bundleName, assetNameOrEmptyIfSameAsBundleName, recomendedSource, sender);
			requestInfo.inBackground = inBackground;
			requestInfo.loadBundleOnlyDoNotInstantiate  =loadBundleOnlyDoNotInstantiate;
			requestInfo.sender = sender;


			// AssetPathConfig can override the recommended source, and the source it returns
			// decides which of the three branches below runs.
			requestInfo.targetAssetBundleSource = AssetPathConfig.instance.DetectTargetAssetsSource(recomendedSource);

			if(requestInfo.targetAssetBundleSource == AssetSourceType.RESOURCES_ALWAYS_IN_BUILD){
				yield return null;

				// With bundleName "ShellUI" and assetName "Shell", the bundle name contains the
				// asset name, so "ShellUI" is loaded; with assetName "Panel" the path uses
				// "Panel"; an empty asset name also falls back to the bundle name.
				var assetPath = string.IsNullOrEmpty(requestInfo.assetName) || requestInfo.bundleName.Contains(requestInfo.assetName) ? requestInfo.bundleName : requestInfo.assetName;
				requestInfo.fullPath = AssetPathConfig.instance.GetFullAssetBundlePath(assetPath, requestInfo.targetAssetBundleSource);

				T unityObject = Resources.Load<T>(requestInfo.fullPath);
				// Success means Resources.Load found an object of type T at that path.
				if(callback != null) callback(unityObject != null, unityObject, requestInfo);
				yield break;

			}

			// A null variant means no bundle name could be selected for this request, so the load
			// is reported as failed and nothing is fetched.
			requestInfo.variant = AssetBundleVariantSelector.instance.SelectBundleName(bundleName, requestInfo.assetName, recomendedSource);

			if(requestInfo.variant == null){
				
				try{
					if(callback!=null) callback(false, null, requestInfo);
				}catch(Exception e){

					//This code calls when user callback function handled  with errors
					//We need catch errors for this cases because this errors under our responsibility 
					//Typyical exception: object refrence not set to instalce of an object etc.
					
					
					var msg = GetType().Name+": Callback's unhandled excpetion when we can not load bundle = "+requestInfo.variant + " m= "+e.Message;
					ErrorHandler.TrackError(ErrorCategory.EXCEPTION_IN_LOAD_RES_CALLBACK, "CallBackHandleIncorectlyCaseWhenBundleNotFinded", requestInfo.bundleName,msg,e);
					
				}
				yield break;
		
			}

			// fullPath is stored on the request for the callback; WaitForObjectFromBundle builds
			// its own download URL from the variant and the build key.
			requestInfo.fullPath =AssetPathConfig.instance.GetFullAssetBundlePath( requestInfo.variant, requestInfo.targetAssetBundleSource);
			if(requestInfo.targetAssetBundleSource == AssetSourceType.PREFAB_FOR_BUNDLE_ONLY){
				yield return WaitForGetObjectFromResources(requestInfo, callback);
			}else{
				yield return WaitForObjectFromBundle(requestInfo, callback);
			}
		}


		/// <summary>
		/// Bypasses AssetPathConfig and variant selection. The source is forced to LOAD_FROM_WEB,
		/// the variant and version code are fixed constants, and DownloadAndLoadBundle finds the
		/// bundle through the web API manifest.
		/// </summary>
		public IEnumerator WaitAssetFromBundle<T>(string bundleName, GetUnityObjectCallback<T> callback = null, string assetNameOrEmptyIfSameAsBundleName = null, object sender = null, bool inBackground = false, bool loadBundleOnlyDoNotInstantiate = false, AssetSourceType recomendedSource = AssetSourceType.REGULAR) where T : UnityEngine.Object {
			assetNameOrEmptyIfSameAsBundleName = string.IsNullOrEmpty(assetNameOrEmptyIfSameAsBundleName) ? bundleName : assetNameOrEmptyIfSameAsBundleName;
			AssetBundleRequest requestInfo = new AssetBundleRequest(bundleName, assetNameOrEmptyIfSameAsBundleName, recomendedSource, sender);
			requestInfo.inBackground = inBackground;
			requestInfo.loadBundleOnlyDoNotInstantiate  =loadBundleOnlyDoNotInstantiate;
			requestInfo.sender = sender;

			requestInfo.targetAssetBundleSource = AssetSourceType.LOAD_FROM_WEB;
			requestInfo.variant = BUNDLE_VARIANT;
			requestInfo.bundleVersionCode = BUNDLE_VERSION_CODE;

			// DownloadAndLoadBundle fills this object's fields; if Key is still empty afterwards,
			// no manifest entry matched or the request failed.
			BundleManifest manifest = new BundleManifest();

			yield return StartCoroutine(DownloadAndLoadBundle(requestInfo, manifest));

			if(string.IsNullOrEmpty(manifest.Key)){

				InvokeCallback<T>(false, null, sender, requestInfo, callback);
				yield break;
			}

			AssetBundle bundle =  BundleLoadTool.Instance.GetAssetBundle(manifest.Key);
			// Every asset in the bundle is loaded, and the first one whose name equals
			// requestInfo.assetName is chosen; the cast requires that asset to be of type T.
			UnityEngine.Object[] assets = bundle.LoadAllAssets();

			var assetLoaded =  (T) assets.FirstOrDefault(asset => asset.name == requestInfo.assetName);

			bool found = true;

			if(assetLoaded == null){
				found = false;
			}
			InvokeCallback(found, assetLoaded, sender, requestInfo, callback);
		}

		/// <summary>
		/// Used for both the success and failure results of WaitAssetFromBundle; an exception from
		/// the callback is only logged as a warning that includes the request's fullPath.
		/// </summary>
		private void InvokeCallback<T>(bool success, T result, object sender,  AssetBundleRequest assetLoad, GetUnityObjectCallback<T> callback) where T : UnityEngine.Object {
			try{
				callback(success, result, assetLoad);
			}catch(System.Exception e){
				//This code calls when user callback function handled  with errors
				//We need catch errors for this cases because this errors under our responsibility 
				//Typyical exception: object refrence not set to instalce of an object etc.
				var msg = string.Format("{0}: We have error when we download assetLoad.fullPath = {1}, error message: {2}", GetType().Name, assetLoad.fullPath, e.Message);
				Debug.LogWarning(msg);
			}
		}

		/// <summary>
		/// Asks the bundle endpoint for a manifest, copies the entry for loadRequest.bundleName
		/// into manifest, and loads the bundle through BundleLoadTool. Each outcome sets proceed:
		/// failure, timeout, empty payload, no matching entry, load error or load completion. The
		/// final WaitUntil holds the coroutine until one of them has happened. The platform sent is
		/// always "android".
		/// </summary>
		private IEnumerator DownloadAndLoadBundle(AssetBundleRequest loadRequest, BundleManifest manifest){

			var platform = "android";
			bool proceed = false;

			Action onFail = ()=>{
				Debug.LogErrorFormat("Failed when fetching bundle key: {0}, variant: {1} and platform: {2} from endpoint {3}.", loadRequest.bundleName, loadRequest.variant, platform, BUNDLE_PATH_ENDPOINT);
				proceed = true;
			};

			Action onTimeout = ()=>{
				Debug.LogErrorFormat("Timeout when fetching bundle key: {0}, variant: {1} and platform: {2} from endpoint {3}.", loadRequest.bundleName, loadRequest.variant, platform, BUNDLE_PATH_ENDPOINT);
				proceed = true;
			};

			Action<CYDAVIKWebServicesResponse<BundleManifestPayload>> onComplete = delegate(CYDAVIKWebServicesResponse<BundleManifestPayload> obj) {
				if(obj != null && obj.m_success){
					if(obj.m_payload.m_bundleInfo.Count == 0){
						Debug.LogErrorFormat("No bundle manifest was present when fetching bundle key: {0}, variant: {1} and platform: {2} from endpoint {3}.", loadRequest.bundleName, loadRequest.variant, platform, BUNDLE_PATH_ENDPOINT);
						proceed = true;
					}else{
						// The matching entry must hold a "manifest" value. Its fields are copied
						// one by one into the caller's manifest object, which the caller reads
						// after this coroutine ends.
						foreach(KeyValuePair<string, Dictionary<string, BundleManifest>> kvp in obj.m_payload.m_bundleInfo){
							if(kvp.Key == loadRequest.bundleName){
								BundleManifest mani = kvp.Value["manifest"];
								manifest.Crc = mani.Crc;
								manifest.isPermanent = mani.isPermanent;
								manifest.IsRequired = mani.IsRequired;
								manifest.Key = mani.Key;
								manifest.labels = mani.labels;
								manifest.Name = mani.Name;
								manifest.PackageType = mani.PackageType;
								manifest.StoragePriority = mani.StoragePriority;
								manifest.Url = mani.Url;
								manifest.Version = mani.Version;
								break;
							}
						}

						if(!string.IsNullOrEmpty(manifest.Key)){
							// The server's Url is replaced with the CDN root, a slash and the
							// bundle's relative path from m_bundlePaths, which must contain the
							// bundle name.
							manifest.Url = WebServicesWrapper.instance.GetDomainWithKey(WebServicesWrapper.DomainKey.CdnContentRootUrl) + "/" + obj.m_payload.m_bundlePaths[loadRequest.bundleName];

							Action onError = ()=>{
								Debug.LogErrorFormat("Error when loading bundle manifest: bundle key: {0}, variant: {1} and platform: {2} from endpoint {3}.", loadRequest.bundleName, loadRequest.variant, platform, BUNDLE_PATH_ENDPOINT);
								proceed = true;
							};

							Action onCompleteBundle = ()=>{
								proceed = true;
							};

							// proceed stays false until BundleLoadTool reports completion or an
							// error, so WaitAssetFromBundle reads the bundle only after loading
							// has ended.
							BundleLoadTool.Instance.LoadAllBundles(manifest, onCompleteBundle, onError);
						}else{
							proceed = true;
						}
					}


				}else{
					onFail();
				}
			};

			Dictionary<string, string> bundleArgs = new Dictionary<string, string>();
			bundleArgs.Add("bundle_key", loadRequest.bundleName);
			bundleArgs.Add("variant", loadRequest.variant);
			bundleArgs.Add("platform", platform);

			Dictionary<string, string> argsDict = new Dictionary<string, string>();
			// For bundle "ZooUI" requested through WaitAssetFromBundle, this serializes to
			// [[{"bundle_key":"ZooUI","variant":"THIS_VERSIONS_VARIANT","platform":"android"}],1].
			object[] args = new object[] {new object[]{ bundleArgs}, loadRequest.bundleVersionCode};
			argsDict.Add(API_ENDPOINT_ARGUMENTS, JsonConvert.SerializeObject(args));
			
			WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<BundleManifestPayload>>(BUNDLE_PATH_ENDPOINT, argsDict, onComplete, onFail, onTimeout, 2);

			yield return new WaitUntil(()=>{return proceed;});

		}

		public delegate void GetGameObjectListCallback(bool isSuccess, List< GameObject> gameObject, List<AssetBundleRequest > requestList);


		/// <summary>
		/// Starts a load and returns no coroutine handle. A null callback is accepted only when
		/// both inBackground and loadBundleOnlyDoNotInstantiate are true; otherwise the call logs
		/// an error and returns without loading.
		/// </summary>
		public void GetInstantiatedGameObject(string bundleName, GetGameObjectCallback callback = null, string assetNameOrEmptyIfSameAsBundleName = null, object sender = null, bool inBackground = false, bool loadBundleOnlyDoNotInstantiate = false, AssetSourceType recomendedSource = AssetSourceType.REGULAR){
			if(callback == null){
				
				if( !inBackground || !loadBundleOnlyDoNotInstantiate){
					Debug.LogError("It seems callback for "+"this params"+" can not be null!!!");
					return;
				}
				
			}

			GetUnityObjectCallback<GameObject> callbackInternal = delegate(bool isSuccess, GameObject unityObject, AssetBundleRequest request) {

				GameObject target = null;
				if(isSuccess){
					// For PREFAB_FOR_BUNDLE_ONLY the delivered object is ignored and the prefab is
					// instantiated again from its Resources path. This also covers the background
					// load-only case, where the object comes back null but success is true.
					if(request.targetAssetBundleSource == AssetSourceType.PREFAB_FOR_BUNDLE_ONLY){
						target = InstantiatePrefabByName(request);
					}else{
						// Bundle objects are copied with Instantiate and passed through
						// RuntimeFontRestorer before they reach the caller.
						target = Instantiate(unityObject);
						RuntimeFontRestorer.instance.RestoreFonts(target);
					}
				}
				// Success is judged by whether an instance was made, not by the load result.
				if(callback != null) callback(target != null, target, request);

			};

			GetUnityObject(bundleName, callbackInternal, assetNameOrEmptyIfSameAsBundleName, sender, inBackground, loadBundleOnlyDoNotInstantiate, recomendedSource);


		}

		/// <summary>
		/// Unlike GetInstantiatedGameObject, a null callback here is only logged and the load still
		/// starts. LOAD_FROM_API uses the web manifest path, and every other source uses
		/// WaitForUnityObject. The coroutine runs on this component, so it stops if this GameObject
		/// is deactivated or destroyed.
		/// </summary>
		public void GetUnityObject<T>(string bundleName, GetUnityObjectCallback<T> callback, string assetNameOrEmptyIfSameAsBundleName = null, object sender = null, bool inBackground = false, bool loadBundleOnlyDoNotInstantiate = false, AssetSourceType recomendedSource = AssetSourceType.REGULAR) where T : UnityEngine.Object {
			if(callback == null){
				if( !inBackground || !loadBundleOnlyDoNotInstantiate){
					Debug.LogError("It seems callback for "+"this params"+" can not be null!!!");
				}
			}

			if(recomendedSource == AssetSourceType.LOAD_FROM_API){
				StartCoroutine(WaitAssetFromBundle<T>(bundleName, callback, assetNameOrEmptyIfSameAsBundleName, sender, inBackground, loadBundleOnlyDoNotInstantiate, recomendedSource));
			}else{
				StartCoroutine(WaitForUnityObject<T>(bundleName, callback, assetNameOrEmptyIfSameAsBundleName, sender, inBackground, loadBundleOnlyDoNotInstantiate, recomendedSource));
			}
		}

		/// <summary>
		/// Same as the other overload, with the source moved to the third parameter.
		/// </summary>
		public void GetUnityObject<T>( string bundleName, GetUnityObjectCallback<T> callback, AssetSourceType recomendedSource,   string assetNameOrEmptyIfSameAsBundleName = null, object sender = null, bool inBackground = false, bool loadBundleOnlyDoNotInstantiate = false) where T : UnityEngine.Object {
			GetUnityObject<T>(bundleName, callback, assetNameOrEmptyIfSameAsBundleName, sender, inBackground, loadBundleOnlyDoNotInstantiate, recomendedSource);
		}

		public delegate void GetUnityObjectCallback<T>(bool isSuccess, T gameObject, AssetBundleRequest request) where T : UnityEngine.Object ;

		private IEnumerator WaitForObjectFromBundle<T>(AssetBundleRequest requestInfo, GetUnityObjectCallback<T> callback) where T : UnityEngine.Object{


			// Unity's cache must be ready before LoadFromCacheOrDownload can be used, so this
			// checks once per frame.
			while(!Caching.ready){
				yield return null;
			}

			AssetInfoStorage infoStorage = AssetBundleVariantSelector.instance.GetOrLoadBundleInfoStorage(requestInfo.targetAssetBundleSource);

			// The build-time description supplies the file key suffix, the permanent flag and the
			// CRC used below.
			requestInfo.bundleDescriptionWhenBuild = infoStorage.GetDescritption(requestInfo.variant);

			string nameWithFullVariant = requestInfo.variant;

			// For variant V and keyTemp K, the file requested is "V.K" under the source's base
			// path.
			string url =AssetPathConfig.instance.GetFullAssetBundlePath(nameWithFullVariant+"."+requestInfo.bundleDescriptionWhenBuild.keyTemp, requestInfo.targetAssetBundleSource);



			if(requestInfo.targetAssetBundleSource == AssetSourceType.BUNDLE_FROM_LOCAL_REPOSITORY ){
				Debug.LogError("Critical error: you try load bundle from local git repository on mobile device???");
				url = "file://"+url;
				url = url.Replace("/Assets/../", "/");
		
			}

			T creatingObject = null;

			AssetBundle bundle = null;




			WWW www = null;
			// Permanent bundles go through Unity's cache, with the CRC cast to int used as the
			// version, so a new CRC forces a fresh download; other bundles are fetched without the
			// cache.
			if(requestInfo.bundleDescriptionWhenBuild.isPermanent){
				Debug.Log("Load bundle from cache =url "+url);
				www = WWW.LoadFromCacheOrDownload(url , (int)requestInfo.bundleDescriptionWhenBuild.crc, requestInfo.bundleDescriptionWhenBuild.crc); 
			}else{
				Debug.Log("Load bundle NOT from cache url = "+url);
				www = new WWW(url);
			}
			yield return www;

			// On any download error the callback gets a failure, and the coroutine ends before the
			// bundle is used.
			if(string.IsNullOrEmpty(www.error)){
				
				bundle = www.assetBundle;
				if(bundle == null){
					Debug.LogError("bundle==null");
				}

			}else{
				Debug.LogError("www.error = "+www.error);
				
				string msg = GetType().Name+": We have error when we download bundle requestInfo.variant = "+requestInfo.variant;
				ErrorHandler.TrackError(ErrorCategory.CAN_NOT_LOAD_RES, "CannotLoadPreab", requestInfo.bundleName, msg, (string)null);
				Debug.LogError(msg+" "+www.url+"\nreturn error: \n"+ www.error);
				
				try{
					if(callback!=null) callback(false, null, requestInfo);
				}catch( Exception e ){
					//This code calls when user callback function handled  with errors
					//We need catch errors for this cases because this errors under our responsibility 
					//Typyical exception: object refrence not set to instalce of an object etc.
					var msg2 = GetType().Name+": Callback's unhandled excpetion when we can not load bundle = "+requestInfo.variant;
					ErrorHandler.TrackError(ErrorCategory.EXCEPTION_IN_LOAD_RES_CALLBACK, "CallbacksUnhandledExcpetionWhenCanNotLoadBundle", requestInfo.bundleName, msg2, e);
					
				}
				yield break;
			}
			
			// The bundle has already been taken from www, so the request can be released before
			// the asset is loaded.
			www.Dispose ();
			
			if(bundle != null){
				
				string targetAssetName = string.IsNullOrEmpty(requestInfo.assetName) ? requestInfo.bundleName : requestInfo.assetName;
				// With no asset name, the asset named after the bundle is loaded.
				creatingObject = (T) bundle.LoadAsset(targetAssetName);
				
				// Unload(false) frees the bundle but keeps the loaded asset, so creatingObject is
				// still valid when the callback runs.
				bundle.Unload(false);
			}else{
				Debug.LogError("WaitForGetInstantiateGameObjectBundle sender==null");
			}

			try{
				if(callback!=null) callback(creatingObject != null, creatingObject, requestInfo);
			}catch( Exception e ){
				//This code calls when user callback function handled  with errors
				//We need catch errors for this cases because this errors under our responsibility 
				//Typyical exception: object refrence not set to instalce of an object etc.
				var msg = GetType().Name+": We have error when we download bundle requestInfo.variant = "+requestInfo.variant;
				ErrorHandler.TrackError(ErrorCategory.EXCEPTION_IN_LOAD_RES_CALLBACK, "HandleBundleLoadError", requestInfo.bundleName, msg, e);
				
			}
			
		}

		/// <summary>
		/// Serves PREFAB_FOR_BUNDLE_ONLY requests from Resources, after waiting one frame so the
		/// callback never runs in the same frame as the request.
		/// </summary>
		private IEnumerator WaitForGetObjectFromResources<T>(AssetBundleRequest requestInfo, GetUnityObjectCallback<T> callback) where T : UnityEngine.Object{
			yield return null;

			// A background load-only request needs no work because the prefab is already in the
			// build, so it reports success with a null object.
			if(requestInfo.loadBundleOnlyDoNotInstantiate && requestInfo.inBackground){
				var warmsg = "Skip loading object in prefab and because it is 'loadBundleOnlyDoNotInstantiate' and 'inBackground' - because it is no sense - object already in build";
				Debug.LogWarning(warmsg);

				try{
					if(callback!=null) callback(true, null, requestInfo);
					yield break;
				}catch( Exception e ){
					//This code calls when user callback function handled  with errors
					//We need catch errors for this cases because this errors under our responsibility 
					//Typyical exception: object refrence not set to instalce of an object etc.
					var msg = GetType().Name+": We have error when we download bundle requestInfo.variant = "+requestInfo.variant;
					ErrorHandler.TrackError(ErrorCategory.EXCEPTION_IN_LOAD_RES_CALLBACK, "ErrorWneSkipPrefabInBackgroundLoading", requestInfo.bundleName, msg, e.StackTrace);
					
				}
			}

			string nameWithFullVariant =  AssetBundleVariantSelector.instance.SelectBundleName(requestInfo.bundleName, requestInfo.assetName, requestInfo.targetAssetBundleSource);

			// For a selected name V and asset A, the Resources path is
			// "!PrefabsForBundlesOnly/V/A".
			T unityObject = Resources.Load<T>("!PrefabsForBundlesOnly/"+nameWithFullVariant+"/"+requestInfo.assetName);
		
			
			try{
				if(callback!=null) callback(unityObject != null, unityObject, requestInfo);
			}catch( Exception e ){
				//This code calls when user callback function handled  with errors
				//We need catch errors for this cases because this errors under our responsibility 
				//Typyical exception: object refrence not set to instalce of an object etc.
				Debug.LogException(e);

				var msg = GetType().Name+": We have error when we download bundle requestInfo.variant = "+requestInfo.variant + " m= " + e.Message;
				ErrorHandler.TrackError(ErrorCategory.EXCEPTION_IN_LOAD_RES_CALLBACK, "ErrorWneSkipPrefabInBackgroundLoading", requestInfo.bundleName, msg, e.StackTrace);
				
			}
			yield break;
		}

		/// <summary>
		/// Instantiates the prefab from the same Resources path that WaitForGetObjectFromResources
		/// uses. It runs through the sender when the sender is a MonoBehaviour and through this
		/// component otherwise. A null result is tracked as CAN_NOT_LOAD_RES and returned as null.
		/// </summary>
		private GameObject InstantiatePrefabByName(AssetBundleRequest requestInfo){
			
			GameObject target = null;
			string nameWithFullVariant =  AssetBundleVariantSelector.instance.SelectBundleName(requestInfo.bundleName, requestInfo.assetName, requestInfo.targetAssetBundleSource);
			MonoBehaviour requesterScript = requestInfo.sender is MonoBehaviour ? requestInfo.sender as MonoBehaviour : this;

			Debug.Log("Try load from Resources prebab = "+nameWithFullVariant);
			target = requesterScript.InstantiatePrefabByName( "!PrefabsForBundlesOnly/" + nameWithFullVariant+"/"+requestInfo.assetName, false);
			if(target == null)
			{
				var msg = GetType().Name+": Can not load prefab for requestInfo.variant = "+requestInfo.variant+" bundleName = "+requestInfo.bundleName+" assetName = "+requestInfo.assetName;
				ErrorHandler.TrackError(ErrorCategory.CAN_NOT_LOAD_RES, "CannotLoadPreab", requestInfo.bundleName, msg, (string)null);
				Debug.LogError(msg);
			}

			return target;
		}
		

	}
}
