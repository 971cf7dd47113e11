/*
 * Loads asset bundles through BundleManager and keeps every loaded bundle in a static dictionary
 * keyed by the manifest's Key, so lookups and unloads work by that name from anywhere.
 * LoadAllBundles stores the caller's success and fail callbacks per manifest and starts the
 * BundleManager download coroutine on this component. The matching private handler fires the
 * callback and drops both entries once the download ends. The singleton is found in the scene or
 * created on a new GameObject, whose Awake fetches the manager before any load can start.
 */
namespace CYDAVIK.Bundles.V2
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class BundleLoadTool : MonoBehaviour
    {
        public static readonly string CONTAINER_NAME = "BundleLoadToolContainer";
        private static BundleLoadTool m_instance;
        private BundleManager m_manager;

        /// <summary>
        /// Keyed by the manifest object itself, and BundleManifest does not override equality, so
        /// the same instance must come back from the download for its callback to be found.
        /// </summary>
        private Dictionary<BundleManifest, Action> m_OnSuccess = new Dictionary<BundleManifest, Action>();
        private Dictionary<BundleManifest, Action> m_OnFail = new Dictionary<BundleManifest, Action>();

        public static BundleLoadTool Instance
        {
            get
            {
                if (m_instance != null)
                {
                    return m_instance;
                }

                // A scene-placed instance is preferred over creating one; with several, the one
                // FindObjectOfType returns is used and the others are only logged.
                if (FindObjectsOfType(typeof(BundleLoadTool)).Length >= 1)
                {
                    if (FindObjectsOfType(typeof(BundleLoadTool)).Length > 1)
                    {
                        Debug.LogError("In the scene more then one bundleLoadTool");
                    }
                    m_instance = (BundleLoadTool)FindObjectOfType(typeof(BundleLoadTool));
                    return m_instance;
                }

                m_instance = Create();
                return m_instance;
            }
        }

        public static Dictionary<string, AssetBundle> AssetBundleContainer { get; set; }

        private BundleLoadTool()
        {
        }

        static BundleLoadTool()
        {
            AssetBundleContainer = new Dictionary<string, AssetBundle>();
        }

        public static BundleLoadTool Create()
        {
            GameObject obj = new GameObject(CONTAINER_NAME);
            m_instance = obj.AddComponent<BundleLoadTool>();

            return m_instance;
        }

        public void LoadAllBundles(BundleManifest bundleManifest, Action success, Action fail)
        {
            // Binding uses Dictionary.Add, so starting a second load with the same manifest
            // instance before the first finishes throws ArgumentException and no second download
            // starts.
            this.BindActions(success, fail, bundleManifest);

            // Start download
            StartCoroutine(m_manager.DownloadBundle(bundleManifest, DownloadFinished, DownloadFailed));
        }

        public void UnloadBundle(string assetBundleName)
        {
            AssetBundle assetBundle = null;
            if (AssetBundleContainer.TryGetValue(assetBundleName, out assetBundle))
            {
                // Unload(false) frees the bundle itself but keeps assets already loaded from it;
                // UnloadUnusedAssets then releases those no longer referenced. An unknown name
                // throws rather than being ignored.
                assetBundle.Unload(false);
                Resources.UnloadUnusedAssets();
                AssetBundleContainer.Remove(assetBundleName);
            }
            else
            {
                throw new Exception(string.Format("Unable to unload. No bundle found with given name:{0}", assetBundleName));
            }
        }

        public AssetBundle GetAssetBundle(string assetKey)
        {
            if (AssetBundleContainer.ContainsKey(assetKey))
            {
                return AssetBundleContainer[assetKey];
            }
            else
            {
                Debug.LogError("Bundle package does not contain asset with name " + assetKey);
                return null;
            }
        }

        public UnityEngine.Object GetAssetFromBundle(string assetBundleName, string assetName)
        {
            if (AssetBundleContainer.ContainsKey(assetBundleName))
            {
                // Both a missing bundle and a missing asset return null after logging, so callers
                // have to null-check rather than catch.
                UnityEngine.Object asset = AssetBundleContainer[assetBundleName].LoadAsset(assetName);
                if (asset == null)
                {
                    Debug.LogError(string.Format("Asset not found in Asset bundle Asset bundle Name: {0}, Asset name : {1}", assetBundleName, assetName));
                    return asset;
                }
                else
                {
                    return asset;
                }
            }
            else
            {
                Debug.LogError("Asset bundle not found name: " + assetBundleName);
                return null;
            }
        }

        #region Private Methods
        private void Awake()
        {
            m_manager = BundleManager.Instance;
        }

        private void DownloadFailed(BundleManifest bundleManifest)
        {
            if (m_OnFail.ContainsKey(bundleManifest))
            {
                if (m_OnFail[bundleManifest] != null)
                {
                    m_OnFail[bundleManifest].Invoke();
                }

                UnbindActions(bundleManifest);
            }
        }

        private void DownloadFinished(AssetBundle assetBundle, BundleManifest bundleManifest)
        {
            // Stored before the callback runs, so the success handler can already fetch the bundle
            // by Key; a later download with the same Key replaces this entry without unloading it.
            AssetBundleContainer[bundleManifest.Key] = assetBundle;
            if (m_OnSuccess.ContainsKey(bundleManifest))
            {
                if (m_OnSuccess[bundleManifest] != null)
                {
                    m_OnSuccess[bundleManifest].Invoke();
                }

                UnbindActions(bundleManifest);
            }
        }

        private void BindActions(Action success, Action fail, BundleManifest bundleManifest)
        {
            m_OnSuccess.Add(bundleManifest, success);
            m_OnFail.Add(bundleManifest, fail);
        }

        private void UnbindActions(BundleManifest bundleManifest)
        {
            m_OnSuccess.Remove(bundleManifest);
            m_OnFail.Remove(bundleManifest);
        }
        #endregion
    }
}
