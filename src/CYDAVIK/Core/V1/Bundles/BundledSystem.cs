/*
 * Models a V1 bundled system. BundledSystemManifest lists the metadata of every package, and
 * BundledSystem pairs it with system metadata and a table of loaded packages keyed by name.
 * Initialize fills the manifest and metadata either from two JSON strings through Json.NET or from
 * ready-made objects. AddPackage keeps the table and the manifest list in step, and
 * GetBundlePackage reads the table back.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace CYDAVIK.Core.V1.Bundles
{
    /// <summary>
    /// This object holds the <see cref="BundlePackageMetadata"/> for all packages
    /// the bundled system contains
    /// </summary>

    [System.Serializable]
    public class BundledSystemManifest
    {
        /// <summary>
        /// A <see cref="List{T}"/> containing references
        /// to all the bundle packages loaded
        /// </summary>
        [JsonProperty("packages")]
        public List<BundlePackageMetadata> m_packages;
        /// <summary>
        /// Starts with an empty list so that AddPackage can append to a newly built manifest.
        /// </summary>
        public BundledSystemManifest()
        {
            m_packages = new List<BundlePackageMetadata>();
        }
    }

    /// <summary>
    /// Holds the manifest, the metadata and the loaded packages
    /// of a bundled system
    /// </summary>
    public class BundledSystem
    {
        protected BundledSystemManifest m_manifest;

        protected BundledSystemMetadata m_metadata;

        protected Dictionary<string, BundlePackage> m_packages = new Dictionary<string, BundlePackage>();

        public BundledSystemManifest manifest => m_manifest;

        public BundledSystemMetadata metadata => m_metadata;

        public Dictionary<string, BundlePackage> packages => m_packages;

        /// <summary>
        /// Overwrites both fields; the manifest JSON supplies its package list under the packages
        /// key.
        /// </summary>
        public void Initialize(string manifestJson, string metadataJson)
        {
            m_manifest = JsonConvert.DeserializeObject<BundledSystemManifest>(manifestJson);
            m_metadata = JsonConvert.DeserializeObject<BundledSystemMetadata>(metadataJson);
        }

        public void Initialize(BundledSystemManifest manifest, BundledSystemMetadata metadata)
        {
            m_manifest = manifest;
            m_metadata = metadata;
        }

        public void AddPackage(string name, BundlePackage package, BundlePackageMetadata packageMetadata)
        {
            // A repeated name is rejected with an error, leaving both the table and the manifest
            // unchanged.
            if (m_packages.ContainsKey(name))
            {
                Debug.LogError("Already has key:" + name);
            }
            else
            {
                m_packages.Add(name, package);

                // Creates a manifest when none was set, so AddPackage also works before
                // Initialize.
                if (m_manifest == null)
                {
                    m_manifest = new BundledSystemManifest();
                }

                // Appended for every accepted package, so the manifest list grows in step with the
                // table.
                manifest.m_packages.Add(packageMetadata);
            }
        }

        /// <summary>
        /// Logs an error and returns null when the name is missing; a package of another subtype
        /// also yields null through as T.
        /// </summary>
        public T GetBundlePackage<T>(string packageName) where T : BundlePackage
        {
            if (packages.ContainsKey(packageName))
            {
                return packages[packageName] as T;
            }
            Debug.LogError("Package not found:" + packageName);
            return default(T);
        }
    }

}
