/*
 * Base component for a loaded package in the V1 namespace: a serialized list of name and object
 * pairs plus metadata. Lookups go by name, and the first matching entry wins. Both GetAsset
 * overloads report synchronously, because aSync is overwritten with false before it is tested.
 * Initialize replaces the list and the metadata with fresh empty values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.V1.Bundles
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
            if(bundle.Find(x => x.m_name == assetKey) != null)
            {
                UnityEngine.Object file = bundle.Find(x => x.m_name == assetKey).m_object;
                return file;
            }
            else
            {
                Debug.LogError("Bundle package does not contain asset with name " + assetKey);
            }

            return null;
        }

        public virtual void GetAsset<T>(string assetName, System.Action<T> success, System.Action<string> fail, bool aSync = false) where T : class
        {
            // Overwriting the parameter makes the asynchronous branch below unreachable, so
            // callers that pass true still get a synchronous answer.
            aSync = false;

            if (aSync)
            {
                StartCoroutine(GetAssetAsync<T>(assetName, success, fail));
                return;
            }

            // success receives the stored object cast with as T, which is null when it is not a T.
            // fail is called only when the name is missing, and null delegates are skipped.
            if (bundle.Find(x => x.m_name == assetName) != null)
            {
                T asset = bundle.Find(x => x.m_name == assetName).m_object as T;
                if(success != null)
                    success(asset);
            }
            else
            {
                if(fail != null)
                    fail("Asset not found");
            }
        }

        /// <summary>
        /// Does all its work on the first step before yield break, so when started it reports
        /// within the StartCoroutine call.
        /// </summary>
        virtual protected IEnumerator GetAssetAsync<T>(string assetName, System.Action<T> success, System.Action<string> fail) where T : class
        {
            if (bundle.Find(x => x.m_name == assetName) != null)
            {
                T asset = bundle.Find(x => x.m_name == assetName).m_object as T;
                if (success != null)
                    success(asset);
            }
            else
            {
                if (fail != null)
                    fail("Asset not found");
            }

            yield break;
        }

        public void AddFile(UnityEngine.Object file)
        {
            // An object already in the list is rejected by reference, so a different object with
            // the same name is still added, and name lookups return the earlier entry.
            if(bundle.Find(x => x.m_object == file) == null)
            {
                m_bundle.Add(new BundleObject(file.name, file));
            }
            else
            {
                Debug.LogError("Package already contains asset with key:" + file.name);
            }
        }

        #endregion Public Methods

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
