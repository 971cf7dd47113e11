/*
 * Downloads a single asset bundle described by a BundleManifest and reports the result through
 * callbacks rather than a return value. PERMANENT packages go through Unity's cache keyed by URL,
 * version and CRC, while TEMPORARY ones are fetched fresh each time. The singleton is found in the
 * scene or created on its own GameObject.
 */
namespace CYDAVIK.Bundles.V2
{
    using System;
    using System.Collections;
    using UnityEngine;

    public class BundleManager : MonoBehaviour
    {
        private const string CONTAINER_NAME = "BundleManager";
        private static BundleManager m_instance;

        public static BundleManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    if (FindObjectsOfType(typeof(BundleManager)).Length >= 1)
                    {
                        if (FindObjectsOfType(typeof(BundleManager)).Length > 1)
                        {
                            Debug.LogError("In the scene more then one BundleManager");
                        }
                        m_instance = (BundleManager)FindObjectOfType(typeof(BundleManager));
                        return m_instance;
                    }

                    m_instance = Create();
                }

                return m_instance;
            }
        }

        private BundleManager()
        {
        }

        private static BundleManager Create()
        {
            GameObject obj = new GameObject(CONTAINER_NAME);
            BundleManager bundleManager = obj.AddComponent<BundleManager>();
            return bundleManager;
        }    
    
        public IEnumerator DownloadBundle(BundleManifest bundleManifest, Action<AssetBundle, BundleManifest> downloadFinished, Action<BundleManifest> downloadFailed)
        {
            Func<WWW> wwwFunc;
            // The choice is made when the coroutine first runs, which StartCoroutine does at once,
            // so an unsupported package type throws out of the caller's StartCoroutine call.
            if (bundleManifest.PackageType == PackageType.PERMANENT)
            {
                wwwFunc = () => WWW.LoadFromCacheOrDownload(bundleManifest.Url, bundleManifest.Version, bundleManifest.Crc);
            }            
            else if (bundleManifest.PackageType == PackageType.TEMPORARY)
            {
                wwwFunc = () => new WWW(bundleManifest.Url);
            }
            else
            {
                Debug.LogError("Not implemented");
                throw new NotImplementedException();
            }


            using (WWW www = wwwFunc.Invoke())
            {
                yield return www;
                // Failure is reported for a transport error or when the response holds no asset
                // bundle; in both cases downloadFinished is not called.
                if (!string.IsNullOrEmpty(www.error))
                {
                    downloadFailed(bundleManifest);
                    yield break;
                }

                if (www.assetBundle == null)
                {
                    downloadFailed(bundleManifest);
                    yield break;
                }

                // A bundle with no name is given the manifest Key, the same key BundleLoadTool
                // stores it under.
                if (string.IsNullOrEmpty(www.assetBundle.name))
                {
                    www.assetBundle.name = bundleManifest.Key;
                }

                downloadFinished(www.assetBundle, bundleManifest);
            }
        }
    }
}
