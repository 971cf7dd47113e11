/*
 * Loads Unity assets from Resources folders, plain web URLs or server-described asset bundles and
 * reports each result through a typed callback. GetAsset picks a coroutine by the request's
 * source; each coroutine validates, loads and ends in InvokeCallback, which catches exceptions
 * thrown by the callback. The bundle path calls the bundle endpoint, copies the returned manifest
 * into an object shared with the caller, has BundleLoadTool load the bundle, then finds the asset
 * by name. The static instance is set in Awake, so it is null before any loader has awakened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CYDAVIK.Bundles.V2;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.Error.V1;
using CYDAVIK.WebServices.V1;
using Newtonsoft.Json;
using UnityEngine;

namespace CYDAVIK.DalneTia.AssetLoader
{
    public class DynamicAssetLoader : MonoBehaviour
    {
        /// <summary>
        /// Endpoint name sent to WebServicesWrapper and repeated in every bundle log message.
        /// </summary>
        public readonly static string BUNDLE_PATH_ENDPOINT = "unity_get_bundles";
        /// <summary>
        /// Resources subfolders prefixed to m_partialAssetPath for the build-only and bundle-only
        /// sources.
        /// </summary>
        public readonly static string BUILD_ONLY_FOLDER_NAME = "!PrefabsForBuildOnly/";
        public readonly static string BUNDLE_ONLY_FOLDER_NAME = "!PrefabsForBundlesOnly/";
        /// <summary>
        /// Key under which the JSON-serialized argument array is sent to the endpoint.
        /// </summary>
        public readonly static string API_ENDPOINT_ARGUMENTS = "arguments";
        
        /// <summary>
        /// Each started load coroutine calls this once with the success flag, the asset or null,
        /// the caller's sender and the original request.
        /// </summary>
        public delegate void GetAssetCallback <T> ( bool isSuccess, T assetLoaded, object sender, AssetLoadRequest assetLoadRequest );
        public static DynamicAssetLoader instance { get; private set; }

        void Awake()
        {
            // A later awakened loader replaces the static reference.
            instance = this;    
        }

        [Obsolete("For loading from web use WebServicesWrapper and BundleStorage for other requests.")]
        public void GetAsset<T> ( AssetLoadRequest loadRequest, GetAssetCallback<T> callback, object sender = null ) where T: UnityEngine.Object
        {
            // Two Resources sources, plain web and four bundle sources each get a coroutine; any
            // other source only logs, and the callback is never called.
            if ( loadRequest.m_source == AssetSource.RESOURCES_ALWAYS_IN_BUILD ||  loadRequest.m_source == AssetSource.PREFAB_FOR_BUNDLE_ONLY )
            {
                StartCoroutine (WaitAssetFromResources<T>(loadRequest, callback, sender));
            }
            else if ( loadRequest.m_source == AssetSource.LOAD_FROM_WEB )
            {
                StartCoroutine(WaitAssetFromWeb<T>(loadRequest, callback, sender));
            }
            else if ( loadRequest.m_source == AssetSource.BUNDLE_FROM_CDN || loadRequest.m_source == AssetSource.BUNDLE_FROM_PUBLIC_HTML || loadRequest.m_source == AssetSource.BUNDLE_FROM_LOCAL_REPOSITORY || loadRequest.m_source == AssetSource.BUNDLE_FROM_MY_SANDBOX )
            {
                StartCoroutine(WaitAssetFromBundle<T>(loadRequest, callback, sender));
            }
            else
            {
                Debug.LogError ("GetImage, m_source invalid" );
            }
        }

        protected IEnumerator WaitAssetFromResources<T> ( AssetLoadRequest loadRequest, GetAssetCallback<T> callback, object sender  ) where T: UnityEngine.Object
        {
            UnityEngine.Object assetLoaded = null;
            string assetPath = loadRequest.m_partialAssetPath;

            // Only these two sources reach this coroutine, so the path always gains one prefix:
            // "icons/star" becomes "!PrefabsForBuildOnly/icons/star".
            if ( loadRequest.m_source == AssetSource.RESOURCES_ALWAYS_IN_BUILD )
            {
                assetPath = BUILD_ONLY_FOLDER_NAME + loadRequest.m_partialAssetPath;
            }
            else if ( loadRequest.m_source == AssetSource.PREFAB_FOR_BUNDLE_ONLY )
            {
                assetPath = BUNDLE_ONLY_FOLDER_NAME + loadRequest.m_partialAssetPath;
            }

            // Failed validation reports false at once, before any Resources access.
            if ( !CheckParams( assetPath, callback))
            {
                InvokeCallback<T> (false, default(T), sender, loadRequest, callback);
                yield break;
            }

            if (loadRequest != null)
            {
                // Resources.Load returns null when nothing of type T exists at that path, which
                // leads to the failure branch below.
                assetLoaded = Resources.Load<T>(assetPath);
            }

            // Yields one frame, so the callback fires on a later frame than GetAsset even though
            // Resources.Load is synchronous.
            yield return null;

            // For prefabs the callback receives an instance, not the prefab; a PERSISTENT life
            // cycle becomes the persistence flag, and sender is passed as a MonoBehaviour, or null
            // when it is not one.
            if ( typeof(T) == typeof ( GameObject ))
            {
                bool isPersistent = false;

                if ( loadRequest.m_assetLifeCycle == AssetLifeCycleType.PERSISTENT )
                {
                    isPersistent = true;
                }
                else
                {
                    isPersistent = false;
                }

                assetLoaded = PersistentExtention.InstantiatePrefab(sender as MonoBehaviour, assetLoaded as GameObject, isPersistent );
            }
           
            // Null here means the load or the instantiation produced nothing.
            if ( assetLoaded != null )
            {
                InvokeCallback<T> ( true, assetLoaded as T, sender, loadRequest, callback );
            }
            else
            {
                InvokeCallback<T> ( false, assetLoaded as T, sender, loadRequest, callback );
                Debug.Log ("WaitAssetFromResources, texture not found = " + assetPath );
            }

        }

        protected IEnumerator WaitAssetFromWeb<T> ( AssetLoadRequest loadRequest, GetAssetCallback<T> callback, object sender ) where T: UnityEngine.Object
        {
            string partialPathFromJson = loadRequest.m_partialAssetPath;

            if ( !CheckParams( partialPathFromJson, callback))
            {
                InvokeCallback<T> (false, default(T), sender, loadRequest, callback);
                yield break;
            }

            // The real path!
            using (var www = new WWW ( SetupClient(partialPathFromJson) ))
            {
                // Suspends the coroutine until the WWW request finishes, with or without an error.
                yield return www;

                UnityEngine.Object assetLoaded = null;

                // There is no error
                if ( www.error == null )
                {
                    System.Type type = typeof(T);

                    // TextAsset is not built from a web response, so it fails even after a
                    // successful download.
                    if ( type == typeof(TextAsset))
                    {
                        Debug.LogError("DynamicAssetloader does not support to load TextAsset form LOAD_FROM_WEB");
                        InvokeCallback<T>(false, assetLoaded as T, sender, loadRequest, callback);
                        yield break;
                    }

                    if ( type == typeof(Texture2D))
                    {
                        assetLoaded = www.texture;
                    }
                    else if ( type ==  typeof(AudioClip))
                    {
                        assetLoaded = www.audioClip;
                    }
                    else if ( type == typeof(Sprite))
                    {                    
                        Texture2D texture = www.texture;
                        // The sprite covers the whole texture with pivot Vector2.zero, the
                        // bottom-left corner.
                        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                        sprite.name = texture.name;
                        assetLoaded = sprite;
                    }
                    else
                    {
                        Debug.LogError("Asset not found on web");
                        InvokeCallback<T>(false, assetLoaded as T, sender, loadRequest, callback);
                        yield break;
                    }

                    // The asset is named after the last path segment: "ui/icons/star.png" gives
                    // "star.png"; with no slash LastIndexOf returns -1 and the whole path is used.
                    assetLoaded.name = partialPathFromJson.Substring(partialPathFromJson.LastIndexOf('/') + 1);

                    InvokeCallback<T> (true, assetLoaded as T, sender, loadRequest, callback);
                }
                else
                {
                    // The caller hears of the failure first; the WWW error is then logged and
                    // tracked with the partial path as key.
                    InvokeCallback<T> (false, assetLoaded as T, sender, loadRequest, callback);
                    Debug.Log("WWW Error: "+ www.error  );

                    var msg = GetType().Name + ": We have error when we download " + typeof(T) + " url = " + www.url;
                    ErrorHandler.TrackError(
                        ErrorCategory.CAN_NOT_LOAD_RES, 
                        "dynamic_asset_loader_can_not_load_res",
                        partialPathFromJson,
                        msg,
                        www.error);
                }

            } //using www
        } // WaitAssetFromWeb

        protected IEnumerator WaitAssetFromBundle<T> ( AssetLoadRequest loadRequest, GetAssetCallback<T> callback, object sender) where T : UnityEngine.Object
        {
            // Coroutines cannot return values, so DownloadAndLoadBundle fills this object in
            // place; its Key stays unset unless the reply listed the requested bundle key.
            var manifest = new BundleManifest();
            yield return StartCoroutine(DownloadAndLoadBundle(loadRequest, manifest));

            // An unset Key covers endpoint failure, timeout, an empty manifest list and a key
            // absent from the reply; a failed bundle load still leaves Key set and continues
            // below.
            if (String.IsNullOrEmpty(manifest.Key))
            {
                InvokeCallback<T>( false, default(T), sender, loadRequest, callback);
                yield break;
            }

            var bundle = BundleLoadTool.Instance.GetAssetBundle(manifest.Key);
            // All assets of type T are loaded and the first named m_assetBundleKey is taken; no
            // match gives found false and a null asset.
            var assets = bundle.LoadAllAssets<T>();
            var assetLoaded = Array.Find(assets, asset => asset.name == loadRequest.m_assetBundleKey);

            bool found = true;
            if (assetLoaded == null)
            {
                found = false;
            }
            InvokeCallback<T>(found, assetLoaded, sender, loadRequest, callback);
        } // WaitAssetFromBundle


        protected bool CheckClient()
        {
            if ( WebServicesWrapper.instance == null )
            {
                return false;
            }
            return true;
        }

        protected string SetupClient ( string p_partialPathFromJson)
        {
            string full_path = string.Empty;
            // Absolute http, https and file URLs pass through; other paths get the
            // real_cdn_root_url domain, or a fixed fallback root when the wrapper or that domain
            // is missing. No slash is inserted between root and path.
            if (  p_partialPathFromJson.StartsWith ( "http:" ) || p_partialPathFromJson.StartsWith ( "https:" ) || p_partialPathFromJson.StartsWith ( "file:" ) )
            {
                full_path = p_partialPathFromJson;
            }
            else if ( WebServicesWrapper.instance == null || string.IsNullOrEmpty(WebServicesWrapper.instance.GetDomainWithKey("real_cdn_root_url")))
            {
                full_path = "http://cdn.example/"  + p_partialPathFromJson;
            }
            else
            {
                full_path = WebServicesWrapper.instance.GetDomainWithKey("real_cdn_root_url") + p_partialPathFromJson;
            }

            return full_path;
        } // SetupClient

        // Return TRUE = we are ok, 
        protected bool CheckParams <T> ( string partialPathFromJson, T callback )
        {
            // Check params
            if ( string.IsNullOrEmpty ( partialPathFromJson ) )
            {
                Debug.LogError ( "You cannot pass an empty Partial Path" );
                return false;
            }

            // T lets any delegate type be null-checked; an empty path or a null callback returns
            // false after logging.
            if ( callback == null )
            {
                Debug.LogError ( "You cannot pass a null CallBack" );
                return false;
            }

            return true;
        } // CheckParams

        protected void InvokeCallback <T> ( bool success, T result, object sender, AssetLoadRequest assetLoad, GetAssetCallback<T> callback )
        {
            try
            {
                // DynamicInvoke wraps a callback's exception in TargetInvocationException, so
                // e.Message below is the wrapper's text; the exception is tracked instead of
                // ending the loading coroutine.
                callback.DynamicInvoke(success, result, sender, assetLoad);
            }
            catch ( Exception e )
            {
                var msg = GetType().Name + ": We have error when we download " + typeof(T) + " assetLoad.m_partialAssetPath = " +  assetLoad.m_partialAssetPath +  " m= " + e.Message;
                ErrorHandler.TrackError(
                    ErrorCategory.EXCEPTION_IN_LOAD_RES_CALLBACK, 
                    "dynamic_asset_loader_callback_error",
                    assetLoad.m_partialAssetPath,
                    msg,
                    e);
            }        
        }

        private IEnumerator DownloadAndLoadBundle(AssetLoadRequest loadRequest, BundleManifest manifest)
        {
            // The platform sent to the endpoint and written to the logs is always "android",
            // whatever platform is running.
            string platform = "android";
            // Failure, timeout, an empty manifest list, an unknown key and both bundle-load
            // outcomes all set proceed to true, which the final WaitUntil checks each frame.
            bool proceed = false;

            Action onFail = () =>
            {
                Debug.LogErrorFormat("Failed when fetching bundle key: {0}, variant: {1} and platform: {2} from endpoint {3}.", loadRequest.m_bundleKey, loadRequest.m_variant, platform, BUNDLE_PATH_ENDPOINT);
                proceed = true;
            };

            Action onTimeout = () =>
            {
                Debug.LogErrorFormat("Timeout when fetching bundle key: {0}, variant: {1} and platform: {2} from endpoint {3}.", loadRequest.m_bundleKey, loadRequest.m_variant, platform, BUNDLE_PATH_ENDPOINT);
                proceed = true;
            };


            Action<CYDAVIKWebServicesResponse<BundleManifestPayload>> onComplete = (obj) =>
            {
                // A null response or a false m_success goes to onFail below.
                if (obj != null && obj.m_success)
                {
                    if (obj.m_payload.m_bundleInfo.Count == 0)
                    {
                        Debug.LogErrorFormat("No bundle manifest was present when fetching bundle key: {0}, variant: {1} and platform: {2} from endpoint {3}.", loadRequest.m_bundleKey, loadRequest.m_variant, platform, BUNDLE_PATH_ENDPOINT);
                        proceed = true;
                    }
                    else
                    {
                        // Get manifest from server side
                        foreach (KeyValuePair<string, Dictionary<string, BundleManifest>> pair in obj.m_payload.m_bundleInfo)
                        {
                            // Only the first entry whose key equals m_bundleKey is used; its
                            // "manifest" entry must exist, or the indexer throws
                            // KeyNotFoundException inside this callback.
                            if (pair.Key == loadRequest.m_bundleKey)
                            {
                                BundleManifest sourceValue = pair.Value["manifest"];
                                // Fields are copied into the caller's object rather than replacing
                                // the reference, because WaitAssetFromBundle reads that same
                                // instance after this coroutine ends.
                                manifest.Crc = sourceValue.Crc;
                                manifest.isPermanent = sourceValue.isPermanent;
                                manifest.IsRequired = sourceValue.IsRequired;
                                manifest.Key = sourceValue.Key;
                                manifest.labels = sourceValue.labels;
                                manifest.Name = sourceValue.Name;
                                manifest.PackageType = sourceValue.PackageType;
                                manifest.StoragePriority = sourceValue.StoragePriority;
                                manifest.Url = sourceValue.Url;
                                manifest.Version = sourceValue.Version;
                                break;
                            }
                        }

                        // Start download bundles and its dependencies
                        if (!String.IsNullOrEmpty(manifest.Key))
                        {
                            // The server's Url is replaced by the cdn_content_root_url domain, a
                            // slash and the bundle's entry in m_bundlePaths, which must contain
                            // m_bundleKey.
                            manifest.Url = WebServicesWrapper.instance.GetDomainWithKey("cdn_content_root_url") + "/" + obj.m_payload.m_bundlePaths[loadRequest.m_bundleKey];
                            Action onBundleFail = () =>
                            {
                                Debug.LogErrorFormat("Error when loading bundle manifest: bundle key: {0}, variant: {1} and platform: {2} from endpoint {3}.", loadRequest.m_bundleKey, loadRequest.m_variant, platform, BUNDLE_PATH_ENDPOINT);
                                proceed = true;
                            };
                            Action onBundleComplete = () =>
                            {
                                proceed = true;
                            };

                            // Either bundle outcome only ends the wait; success is judged
                            // afterwards from manifest.Key and the assets found in the bundle.
                            BundleLoadTool.Instance.LoadAllBundles(manifest, onBundleComplete, onBundleFail);
                            
                        }
                        else
                        {
                            // The reply had entries but not the requested key, so Key stays unset
                            // and the caller reports failure.
                            proceed = true;
                        }
                    }
                }
                else
                {
                    onFail();
                }
            };

            // The arguments serialize to a JSON array of a one-element array holding this
            // dictionary, then m_bundleVersion, as in
            // [[{"bundle_key":"k","variant":"v","platform":"android"}], version].
            Dictionary<string, string> bundleArgs = new Dictionary<string, string>();
            bundleArgs.Add("bundle_key", loadRequest.m_bundleKey);
            bundleArgs.Add("variant", loadRequest.m_variant);
            bundleArgs.Add("platform", platform);
            Dictionary<string, string> argsDict = new Dictionary<string, string>();
            object[] args = new object[2];
            args[0] = new object[] { bundleArgs };
            args[1] = loadRequest.m_bundleVersion;
            argsDict.Add(API_ENDPOINT_ARGUMENTS, JsonConvert.SerializeObject(args));

            // onFail serves both a failed request and an unsuccessful reply; onTimeout differs
            // only in its log text.
            WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<BundleManifestPayload>>(BUNDLE_PATH_ENDPOINT, argsDict, onComplete, onFail, onTimeout, 2);
            
            // Suspends the coroutine frame by frame until one of the callbacks sets proceed.
            yield return new WaitUntil(() => proceed);
        }
    } // DynamicAssetLoader
} // CYDAVIK.DalneTia.AssetLoader
