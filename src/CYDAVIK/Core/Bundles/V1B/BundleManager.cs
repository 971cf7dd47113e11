/*
 * Downloads asset bundles by URL and turns each one into a BundlePackage component. Temporary
 * packages are fetched from the web and the others from Unity's cache or the web. The GameObject
 * asset named after the package is loaded from the bundle, and the subclass matching the content
 * type is read from it. The result goes back through the success or fail delegate, and then the
 * bundle file is unloaded while the loaded objects stay in memory. One instance registers itself
 * in Awake and survives scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Bundles;
using UnityEngine;

namespace CYDAVIK.Core.Bundles.V1B
{
	public class BundleManager : MonoBehaviour
	{
		private const string CONTAINER_NAME = "BundleManager";

		// Static singleton property
		private static BundleManager m_instance;

		/// <summary>
		/// Main GameObject loaded from each bundle, keyed by URL; entries are overwritten by later
		/// loads of the same URL and are not removed after use.
		/// </summary>
		private Dictionary<string, GameObject> m_pendingObjects = new Dictionary<string, GameObject>();
		/// <summary>
		/// Holds bundles between download and extraction, keyed by URL; each entry is removed once
		/// its package has been reported.
		/// </summary>
		private Dictionary<string, AssetBundle> m_bundles = new Dictionary<string, AssetBundle>();

		/// <summary>
		/// URLs with a request in flight, used to ignore a second request for the same URL.
		/// </summary>
		private List<string> m_downloads = new List<string>();

		public static BundleManager instance => m_instance;

		/// <summary>
		/// Keeps the first BundleManager; any later one destroys its own GameObject, so only one
		/// instance stays registered.
		/// </summary>
		private void Awake()
		{
			if (m_instance != null)
			{
				Debug.LogError("Duplicated Bundle Manager");
				Destroy(this.gameObject);
			}
			else
			{
				DontDestroyOnLoad(this.gameObject);
				m_instance = this;
			}
		}

		/// <summary>
		/// Does not check for an existing instance. The new component's Awake runs inside
		/// AddComponent and either registers it or destroys it if an instance already exists.
		/// </summary>
		public static BundleManager Create()
		{
			GameObject go = new GameObject(CONTAINER_NAME);
			BundleManager manager = go.AddComponent<BundleManager>();
			return manager;
		}

		public IEnumerator DownloadBundle(BundlePackageMetadata data, Action<BundlePackage> success, Action<BundlePackageMetadata> fail)
		{
			AssetBundle bundle = null;

			// A bundle already held for this URL is reused without downloading.
			if (m_bundles.ContainsKey(data.m_url))
			{
				bundle = m_bundles[data.m_url];
			}
			else
			{
				// A request for a URL that is already downloading ends at once, and neither
				// success nor fail is called for it.
				if (m_downloads.Contains(data.m_url))
				{
					yield break;
				}

				m_downloads.Add(data.m_url);

				WWW www = null;

				// Temporary packages bypass the cache. Permanent ones are cached by URL and
				// version and checked against the CRC, and a CRC of 0 skips the check.
				if (data.m_packageType == PackageType.TEMPORARY)
				{
					Debug.Log(data.m_packageName + " is a temporary bundle. Fetching from web.");
					www = new WWW(data.m_url);
				}
				else
				{
					Debug.Log(data.m_packageName + " is a permanent bundle. Attempting to get from cache.");
					www = WWW.LoadFromCacheOrDownload(data.m_url, data.m_version, data.m_crc);
				}

				yield return www;

				// On error the bundle stays null, which leads to fail being called below.
				if (string.IsNullOrEmpty(www.error))
				{
					bundle = www.assetBundle;
					m_bundles.Add(data.m_url, bundle);
				}
				else
				{
					Debug.LogError("WWW request for url " + www.url + "\nreturn error: \n" + www.error);
				}

				m_downloads.Remove(data.m_url);
				www.Dispose();
			}

			BundlePackage bundledPackage = null;
			Debug.Log("bundle url: " + data.m_url + " bundle type: " + data.m_bundleType);

			if (bundle != null)
			{
				// Every content type loads the same main asset and differs only in which
				// BundlePackage subclass is read from it. GetComponent returns null when the
				// object lacks that subclass, which also ends in fail.
				switch (data.m_bundleType)
				{
					case BundledContentType.AUDIO:
						yield return StartCoroutine(ExtractMainAsset(bundle, data));
						bundledPackage = ExtractAssetComponent<AudioBundlePackage>(m_pendingObjects[data.m_url]);
						break;

					case BundledContentType.LAYOUT:
						yield return StartCoroutine(ExtractMainAsset(bundle, data));
						bundledPackage = ExtractAssetComponent<LayoutBundlePackage>(m_pendingObjects[data.m_url]);
						break;

					case BundledContentType.TEXTURE:
						yield return StartCoroutine(ExtractMainAsset(bundle, data));
						bundledPackage = ExtractAssetComponent<TextureBundlePackage>(m_pendingObjects[data.m_url]);
						break;

					case BundledContentType.VIDEO:
						yield return StartCoroutine(ExtractMainAsset(bundle, data));
						bundledPackage = ExtractAssetComponent<VideoBundlePackage>(m_pendingObjects[data.m_url]);
						break;

					case BundledContentType.MIXED:
						yield return StartCoroutine(ExtractMainAsset(bundle, data));
						bundledPackage = ExtractAssetComponent<MixedBundlePackage>(m_pendingObjects[data.m_url]);
						break;

					// Any other content type throws inside the coroutine, which stops it before
					// either delegate runs.
					default:
						throw new NotSupportedException("This type of package is not supported");
				}
			}

			if (bundledPackage != null)
			{
				success(bundledPackage);
			}
			else
			{
				fail(data);
			}

			// Unload(false) releases the bundle file but keeps the loaded GameObject and its
			// components, so the reported package stays usable.
			if (bundle != null)
			{
				bundle.Unload(false);
				m_bundles.Remove(data.m_url);
			}
		}

		private IEnumerator ExtractMainAsset(AssetBundle bundle, BundlePackageMetadata metadata)
		{
			if (bundle == null)
			{
				Debug.LogWarning("The bundle passed into this method was null. The download process may have been interrupted");
				yield break;
			}

			// The main asset must be a GameObject whose asset name equals the package name.
			AssetBundleRequest request = bundle.LoadAssetAsync<GameObject>(metadata.m_packageName);
			yield return request;

			if (request != null && request.asset != null)
			{
				if (m_pendingObjects.ContainsKey(metadata.m_url))
				{
					m_pendingObjects[metadata.m_url] = request.asset as GameObject;
				}
				else
				{
					m_pendingObjects.Add(metadata.m_url, request.asset as GameObject);
				}
			}
			else
			{
				Debug.LogError("Request or request contents were null");
			}
		}

		private T ExtractAssetComponent<T>(GameObject container) where T : Component
		{
			return container.GetComponent<T>();
		}

		/// <summary>
		/// Unloads every held bundle with Unload(false), keeping loaded objects, and leaves the
		/// m_bundles entries in place.
		/// </summary>
		public void UnloadAll()
		{
			foreach (KeyValuePair<string, AssetBundle> kvp in m_bundles)
			{
				kvp.Value.Unload(false);
			}
		}
	}
}
