using System;
using UnityEngine;

namespace CYDAVIK.Core.Bundles.V1B
{
    [System.Serializable]
    public class BundleManifest
    {
        /// <summary>
        /// The name of the bundle package.
        /// Typically a namespace and filename
        /// e.g appname.en.us.packagename
        /// </summary>
        public string name { get; set; }
        public string key { get; set; }

        /// <summary>
        /// The url of this bundlePackage, relative to the CDN url.
        /// e.g media/bundles/android/something.bundle
        /// </summary>
        public string url { get; set; }

        public bool isRequired { get; set; }

        public int storagePriority { get; set; }

        public uint crc { get; set; }

        public int version { get; set; }

        public PackageType packageType { get; set; }

        public BundledContentType bundledContentType { get; set; }
    }
}
