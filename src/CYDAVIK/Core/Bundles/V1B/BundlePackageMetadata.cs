using Newtonsoft.Json;
using System;
using UnityEngine;

namespace CYDAVIK.Core.Bundles.V1B
{
    /// <summary>
    /// A class modeling the internal data from a loaded <see cref="BundlePackage"/>
    /// with application-specific values used by the developers in manipulating the
    /// system to their ends.
    /// </summary>
    [System.Serializable]
    public class BundlePackageMetadata
    {
        /// <summary>
        /// This is the official name of the <see cref="BundlePackage"/> within the
        /// system.
        ///
        /// An example on how <see cref="BundlePackage"/> instances should be named on
        /// staging:
        /// appname.us.STAGING.xxx
        ///
        /// An example on how <see cref="BundlePackage"/> instances should be named on
        /// production:
        /// appname.us.5.xxx
        /// </summary>
        public string m_packageName;

        /// <summary>
        /// An url string to the asset bundle.
        /// </summary>
        public string m_url;

        /// <summary>
        ///  Set to true if this Bundle Package is required to
        ///  be loaded for the app to behave normally. If false,
        ///  app can proceed without extended loading.
        /// </summary>
        public bool m_isRequired;

        public bool m_loadAsync;

        /// <summary>
        /// Setting a priority lets you order assets to be loaded from the
        /// bundle.
        ///
        /// This property is not used during loading.
        /// </summary>
        public int m_priority;

        /// <summary>
        /// Specifies the version number for which to load the bundle. Each time a serializable file is
        /// changed and Upload AB µ Descriptor is invoked, the version number is incremented by 1.
        /// This value is compared and validated from the descriptor (.unity3d) file.
        /// </summary>
        public int m_version;

        /// <summary>
        /// Refers to a cyclic redundancy check (CRC) value of the AssetBundle to prevent download
        /// corruption. This value is is compared and validated from the descriptor (.unity3dmanifest)
        /// file.
        /// NOTE: The CRC check is unchecked if the parameter is 0, but enabled if non-zero.
        /// </summary>
        public uint m_crc;

        /// <summary>
        /// This indicates the temporality of the file on disk. Permanent bundles are
        /// loaded from the cache when available; temporary bundles are always fetched
        /// from the web.
        /// </summary>
        public PackageType m_packageType;

        /// <summary>
        /// Content type of the AssetBundle (e.g. : audio, layout, texture, video)
        /// </summary>
        public BundledContentType m_bundleType;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BundlePackageMetadata()
        {
            m_packageName = string.Empty;
            m_url = string.Empty;
            m_isRequired = true;
            m_loadAsync = true;
            m_priority = 0;
            m_version = 0;
            m_crc = 0;
            m_packageType = PackageType.PERMANENT;
            m_bundleType = BundledContentType.MIXED;
        }
    }
}
