/*
 * Base component for a loaded package: a serialized list of named Unity objects together with the
 * package's metadata. Assets are looked up by name with List.Find, so the first entry with a
 * matching name wins. Both GetAsset overloads answer synchronously, because the asynchronous path
 * is turned off before it can be chosen. Initialize resets the list and the metadata to fresh
 * empty values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.Bundles.V1B
{
    [System.Serializable]
    public abstract class BundlePackage : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        protected List<BundleObject> m_bundle;

        [SerializeField]
        protected BundlePackageMetadata m_metadata;

        #endregion Fields

        #region Constructors and Destructors

        protected BundlePackage() { }

        #endregion Constructors and Destructors

        #region Properties

        /// <summary>
        ///     This list contains all the individual content
        ///     that was loaded into the system
        /// </summary>
        public List<BundleObject> bundle => m_bundle;

        public BundlePackageMetadata metadata => m_metadata;

        public int fileCount => m_bundle.Count;

        #endregion Properties

        #region Public Methods

        public virtual void Initialize()
        {
            m_bundle = new List<BundleObject>();
            m_metadata = new BundlePackageMetadata();
        }

        /// <summary>
        /// Logs an error and returns null when no entry has that name.
        /// </summary>
        virtual public UnityEngine.Object GetAsset(string assetKey)
        {
            BundleObject entry = bundle.Find(x => x.m_name == assetKey);

            if (entry == null)
            {
                Debug.LogError("Bundle package does not contain asset with name " + assetKey);
                return null;
            }

            return entry.m_object;
        }

        /// <summary>
        /// Always reports before returning. success receives the stored object cast with as T,
        /// which is null when the object is not a T.
        /// </summary>
        public virtual void GetAsset<T>(string assetName, System.Action<T> success, System.Action<string> fail, bool aSync = false) where T : class
        {
            // Asynchronous loading is switched off.
            aSync = false;

            if (aSync)
            {
                StartCoroutine(GetAssetAsync<T>(assetName, success, fail));
                return;
            }

            ReportAsset(assetName, success, fail);
        }

        /// <summary>
        /// Runs the same lookup as the synchronous path on its first step, then ends.
        /// </summary>
        virtual protected IEnumerator GetAssetAsync<T>(string assetName, System.Action<T> success, System.Action<string> fail) where T : class
        {
            ReportAsset(assetName, success, fail);

            yield break;
        }

        /// <summary>
        /// Duplicates are judged by object reference, not by name: two different objects both named
        /// Logo are both added, and name lookups then return the one added first.
        /// </summary>
        public void AddFile(UnityEngine.Object file)
        {
            if (bundle.Find(x => x.m_object == file) != null)
            {
                Debug.LogError("Package already contains asset with key:" + file.name);
                return;
            }

            // The entry takes the object's own name as its lookup key.
            bundle.Add(new BundleObject(file.name, file));
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// fail is called only when no entry has the name, and an entry of the wrong type still
        /// goes to success as null; null delegates are skipped.
        /// </summary>
        private void ReportAsset<T>(string assetName, System.Action<T> success, System.Action<string> fail) where T : class
        {
            BundleObject entry = bundle.Find(x => x.m_name == assetName);

            if (entry != null)
            {
                if (success != null)
                    success(entry.m_object as T);
            }
            else if (fail != null)
            {
                fail("Asset not found");
            }
        }

        #endregion Private Methods

        #region Nested Classes

        [System.Serializable]
        public class BundleObject
        {
            public string m_name;
            public UnityEngine.Object m_object;
            public BundleObject(string name, UnityEngine.Object obj)
            {
                m_name = name;
                m_object = obj;
            }
        }

        #endregion Nested Classes
    }
}
