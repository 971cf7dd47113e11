/*
 * Loads asset bundle packages through BundleManager: LoadBundle and LoadAllBundles build or take
 * BundlePackageMetadata, register success, partial-success and failure callbacks under the package
 * name, and await BundleManager.DownloadBundle for one package at a time. Reports come back
 * through DownloadFinished or DownloadFailed, which store loaded packages, record failures and
 * count down m_pendingPackageCount. When that count reaches zero, the callbacks of the package
 * that reported last give the outcome. The shared instance is built on first access to instance,
 * and its Awake makes sure a BundleManager exists first. The IEnumerator methods do nothing until
 * run with StartCoroutine.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Bundles;
using UnityEngine;

namespace CYDAVIK.Core.Bundles.V1B
{
    /// <summary>
    /// This is a <see cref="Singleton"/> defined as a <see cref="MonoBehavior"/> so
    /// that it will persist in a Unity scene.
    ///
    /// Permanent bundles are loaded from the cache when available, so they are not
    /// downloaded again on subsequent loads.
    /// </summary>
    public class BundleLoadTool : MonoBehaviour
    {
        /// <summary>
        /// Name given to the GameObject that Create builds to host the shared instance.
        /// </summary>
        public static readonly string CONTAINER_NAME = "BundleLoadToolContainer";

        /// <summary>
        /// Set only by the container overload of LoadBundle; DownloadFailed reads it to decide
        /// whether a required package's failure is fatal.
        /// </summary>
        private BundledSystemContainer m_bundledSystemContainer;

        #region Properties

        public BundledSystemContainer bundledSystemContainer => m_bundledSystemContainer;

        /// <summary>
        /// Throws NullReferenceException until the container overload of LoadBundle has stored a
        /// container.
        /// </summary>
        public List<BundlePackageMetadata> packagesMetadata => m_bundledSystemContainer.m_manifest.m_packages;

        public List<BundlePackageMetadata> failedPackages => m_failedPackages;

        public static BundleLoadTool instance
        {
            get
            {
                // Builds the shared instance on first access.
                if (m_instance == null) return Create();
                return m_instance;
            }
        }

        #endregion Properties

        #region Private Fields

        /// <summary>
        /// Failures of the current load. The LoadAllBundles overloads replace it with a new list,
        /// and the single-manifest LoadBundle sets it to the caller's list, so failures are
        /// appended there.
        /// </summary>
        private List<BundlePackageMetadata> m_failedPackages;

        private static BundleLoadTool m_instance;
        private GameObject m_pendingObject;

        protected AssetBundle m_loadedBundle;

        private WWW m_www;

        private bool m_isDownloading;

        /// <summary>
        /// Packages still waiting for a DownloadFinished or DownloadFailed report; each report
        /// decrements it, and the outcome fires when it reaches zero.
        /// </summary>
        private int m_pendingPackageCount;

        #endregion Private Fields

        /// <summary>
        /// Performs the actual downloads; it is set in Awake, which Unity runs inside AddComponent,
        /// so it is ready once Create returns.
        /// </summary>
        private BundleManager m_manager;

        /// <summary>
        /// Keyed by package name; SetCallbacks overwrites the entries, so a package name loaded
        /// twice keeps only the latest callbacks.
        /// </summary>
        private Dictionary<string, Action> m_successCallbacks = new Dictionary<string, Action>();
        private Dictionary<string, Action> m_partialSuccessCallbacks = new Dictionary<string, Action>();
        private Dictionary<string, Action> m_failureCallbacks = new Dictionary<string, Action>();

        /// <summary>
        /// Loaded packages keyed by the component's name, which Unity takes from its GameObject
        /// rather than from metadata.m_packageName.
        /// </summary>
        private Dictionary<string, BundlePackage> m_bundlePackageTable = new Dictionary<string, BundlePackage>();

        #region Loading from Bundled System

        /// <summary>
        /// Keeps this object alive across scenes and acquires
        /// (or creates) the <see cref="BundleManager"/>.
        /// </summary>
        private void Awake()
        {
            // Keeps the host GameObject across scene loads, so the loaded packages and pending
            // callbacks survive scene changes.
            DontDestroyOnLoad(gameObject);

            // Reuses a BundleManager that has already registered itself; Create is called only
            // when none has.
            m_manager = BundleManager.instance;
            if(m_manager == null)
            {
                m_manager = BundleManager.Create();
            }
        }

        /// <summary>
        /// Constructor used for creating an instance of this in code/runtime
        /// </summary>
        /// <returns>
        /// <see cref="BundleLoadTool"/>
        /// </returns>
        public static BundleLoadTool Create()
        {
            GameObject go= null;

            // Builds a host object only when no shared instance exists; otherwise the existing one
            // is returned.
            if (m_instance == null)
            {
                 go = new GameObject(CONTAINER_NAME);
                // AddComponent runs Awake immediately, so the BundleManager exists before the
                // instance is returned.
                m_instance = go.AddComponent<BundleLoadTool>();
            }
            else
            {
                Debug.Log("BundleLoadTool: Did not create new instance, because existing instance was found. Returning.");
            }
            return m_instance;
        }

        /// <summary>
        /// Returns null when the name is missing, or when the stored package is not a T, because as
        /// T yields null on a type mismatch.
        /// </summary>
        public T GetBundlePackage<T>(string packageName) where T : BundlePackage
        {
            if (m_bundlePackageTable.ContainsKey(packageName))
            {
                return m_bundlePackageTable[packageName] as T;
            }
            Debug.Log("Package not found:" + packageName);
            return default(T);
        }

        /// <summary>
        /// Removes only the table entry; the package's GameObject and its loaded assets are left in
        /// place.
        /// </summary>
        public void RemovePackage(string packageName)
        {
            if (m_bundlePackageTable.ContainsKey(packageName))
            {
                m_bundlePackageTable.Remove(packageName);
            }
        }

        /// <summary>
        /// Fills Unity's cache without keeping bundles loaded. Each package is fetched with its
        /// version and CRC, and its bundle is then unloaded. onFinish runs once per package, not
        /// once overall: with three packages it is called three times, each time with that
        /// package's result.
        /// </summary>
        public System.Collections.IEnumerator DownloadBundles(BundledSystemContainer bsContainer, string path, Action<bool> onFinish)
        {
            foreach (BundlePackageMetadata m in bsContainer.m_manifest.m_packages)
            {
                // Overwrites every package URL with the same path, so all packages in the manifest
                // fetch one file.
                m.m_url = path;

                WWW www = WWW.LoadFromCacheOrDownload(m.m_url, m.m_version, m.m_crc);
                yield return www;

                bool isSuccess = false;

                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.Log(www.error);
                }
                else if (www.assetBundle == null)
                {
                    Debug.LogError("www.assetBundle == null");
                }
                else
                {
                    // Unload(true) also destroys any objects loaded from the bundle, so only the
                    // cached copy on disk remains.
                    www.assetBundle.Unload(true);
                    isSuccess = true;
                }

                // Releases the request whether the download succeeded or not.
                www.Dispose();

                if (onFinish != null)
                {
                    onFinish(isSuccess);
                }
            }
        }

        /// <summary>
        /// Call this after authenticate to load the bundles into the system as defined by the
        /// bundledSystemContainer. Deserializes into the appropriate containers.
        ///
        /// Many optional events can be attached to this process as callbacks.
        ///
        /// </summary>
        /// <param name="p_bsContainer">
        /// <see cref="BundledSystemContainer"/>
        /// </param>
        /// <param name="p_bundlePath">
        /// <see cref="string"/> path to the .bundle on the server
        /// </param>
        /// <param name="p_success">
        /// <see cref="Action"/>
        /// </param>
        /// <param name="p_partialSuccess">
        /// <see cref="Action"/>
        /// </param>
        /// <param name="p_fail">
        /// <see cref="Action"/>
        /// </param>
        public void LoadBundle(BundledSystemContainer p_bsContainer, string p_bundlePath, Action p_success,
            Action p_partialSuccess, Action p_fail)
        {
            // Stored so that DownloadFailed can check whether the whole system is required.
            m_bundledSystemContainer = p_bsContainer;

            foreach (BundlePackageMetadata m in p_bsContainer.m_manifest.m_packages)
            {
                // Every package gets the same bundle path, so they all resolve to one .bundle
                // file.
                m.m_url = p_bundlePath;
            }

            // Returns before any download has finished; results arrive only through the callbacks.
            StartCoroutine(LoadAllBundles(p_success, p_partialSuccess, p_fail, p_bsContainer));
        }

        /// <summary>
        /// Call this after authenticate to load the bundle into the system as defined by the
        /// bundleManifest. Deserializes into the appropriate containers.
        /// </summary>
        /// <param name="bundleManifest">
        /// <see cref="BundleManifest"/>
        /// </param>
        /// <param name="cdnUrl">
        /// <see cref="string"/> base url of the server holding the .bundle
        /// </param>
        /// <param name="failedPackaged">
        /// list that collects the packages that failed to load
        /// </param>
        /// <param name="success">
        /// <see cref="Action"/>
        /// </param>
        /// <param name="partialSuccess">
        /// <see cref="Action"/>
        /// </param>
        /// <param name="fail">
        /// <see cref="Action"/>
        /// </param>
        public System.Collections.IEnumerator LoadBundle(BundleManifest bundleManifest, string cdnUrl, List<BundlePackageMetadata> failedPackaged, Action success, Action partialSuccess,
            Action fail)
        {
            // The caller's list becomes the shared failure list: DownloadFailed appends to it and
            // DownloadFinished checks it.
            m_failedPackages = failedPackaged;

            // The URL is cdnUrl, a slash and the relative url; for example, base and
            // media/x.bundle give base/media/x.bundle.
            BundlePackageMetadata bundlePackageMetadata = new BundlePackageMetadata()
            {
                m_crc = bundleManifest.crc,
                m_isRequired = bundleManifest.isRequired,
                m_packageName = bundleManifest.name,
                m_url = cdnUrl + "/" + bundleManifest.url,
                m_version = bundleManifest.version,
                m_packageType = bundleManifest.packageType,
                m_priority = bundleManifest.storagePriority,
                m_bundleType = bundleManifest.bundledContentType
            };

            SetCallbacks(bundlePackageMetadata.m_packageName, success, partialSuccess, fail);
            // Exactly one report is expected, so that report triggers the final callback.
            m_pendingPackageCount = 1;

            // Waits for the nested download; the result arrives through DownloadFinished or
            // DownloadFailed.
            yield return StartCoroutine(m_manager.DownloadBundle(bundlePackageMetadata, DownloadFinished, DownloadFailed));
        }

        public System.Collections.IEnumerator LoadAllBundles(BundleManifest[] bundleManifest, string cdnUrl, Action success, Action partialSuccess, Action fail)
        {
            m_failedPackages = new List<BundlePackageMetadata>();
            // Set to the array length before any download starts, so the outcome fires only after
            // every package has reported. An empty array starts no download and fires no callback.
            m_pendingPackageCount = bundleManifest.Length;

            foreach (BundleManifest manif in bundleManifest)
            {
                BundlePackageMetadata bundlePackageMetadata = new BundlePackageMetadata()
                {
                    m_crc = manif.crc,
                    m_isRequired = manif.isRequired,
                    m_packageName = manif.name,
                    m_url = cdnUrl + "/" + manif.url,
                    m_version = manif.version,
                    m_packageType = manif.packageType,
                    m_priority = manif.storagePriority,
                    m_bundleType = manif.bundledContentType
                };

                SetCallbacks(bundlePackageMetadata.m_packageName, success, partialSuccess, fail);

                // Each package is awaited before the next one starts, so downloads run strictly
                // one after another.
                yield return StartCoroutine(m_manager.DownloadBundle(bundlePackageMetadata, DownloadFinished, DownloadFailed));
            }
        }

        private System.Collections.IEnumerator LoadAllBundles(Action success, Action partialSuccess, Action fail, BundledSystemContainer container)
        {
            m_failedPackages = new List<BundlePackageMetadata>();

            // Set to the package count before any download starts, so the outcome waits for every
            // package.
            m_pendingPackageCount = container.m_manifest.m_packages.Count;

            foreach (BundlePackageMetadata m in container.m_manifest.m_packages)
            {
                SetCallbacks(m.m_packageName, success, partialSuccess, fail);

                // Because downloads run one at a time, packages that share a URL never hit
                // BundleManager's in-progress check.
                yield return StartCoroutine(m_manager.DownloadBundle(m, DownloadFinished, DownloadFailed));
            }
        }

        /// <summary>
        /// Registers the three outcome callbacks under the package name, where DownloadFinished and
        /// DownloadFailed look them up.
        /// </summary>
        private void SetCallbacks(string packageName, Action success, Action partialSuccess, Action fail)
        {
            m_successCallbacks[packageName] = success;
            m_partialSuccessCallbacks[packageName] = partialSuccess;
            m_failureCallbacks[packageName] = fail;
        }

        /// <summary>
        /// Success path from BundleManager: records the package, decrements the pending count, and
        /// only on the last report chooses between partial success and success.
        /// </summary>
        private void DownloadFinished(BundlePackage package)
        {
            if (m_bundlePackageTable != null && package != null)
            {
                m_bundlePackageTable[package.name] = package;
            }

            // Pre-decrement: with 3 pending, the first two reports leave 2 and 1 and return, and
            // the third leaves 0 and falls through.
            if (--m_pendingPackageCount > 0)
            {
                return;
            }

            // Any earlier failure turns the end of the batch into partial success even though this
            // last package loaded; the callback used is the one registered under this package's
            // name.
            if (failedPackages.Count > 0)
            {
                m_partialSuccessCallbacks[package.metadata.m_packageName]();
            }
            else if (m_successCallbacks != null && package != null && package.metadata != null)
            {
                m_successCallbacks[package.metadata.m_packageName]();
            }
        }

        /// <summary>
        /// Failure path from BundleManager: counts the package down, reports failure if it is
        /// fatal, and records it.
        /// </summary>
        private void DownloadFailed(BundlePackageMetadata meta)
        {
            if (m_loadedBundle != null)
            {
                m_loadedBundle.Unload(true);
            }

            // Decremented before the fatal check, so a fatal failure still reduces the pending
            // count.
            m_pendingPackageCount--;

            // Fatal only when the package is required and either no system container was set or
            // the system itself is required; for example, a required package in a system that is
            // not required is not fatal.
            bool isFatal = meta.m_isRequired && (m_bundledSystemContainer == null || m_bundledSystemContainer.m_manifest.m_metadata.m_isRequired);
            if (isFatal)
            {
                m_failureCallbacks[meta.m_packageName]();
            }

            // Recorded even when fatal, so if a later package is the last to report successfully,
            // partial success is reported as well.
            failedPackages.Add(meta);

            // A non-fatal failure that is also the last report ends the batch with partial
            // success; a fatal one has already reported failure above.
            if (!isFatal && m_pendingPackageCount == 0)
            {
                m_partialSuccessCallbacks[meta.m_packageName]();
            }
        }

        #endregion Loading from Bundled System

        private void OnDestroy()
        {
            if(m_loadedBundle != null)
            {
                m_loadedBundle.Unload(true);
            }
        }
    }
}
