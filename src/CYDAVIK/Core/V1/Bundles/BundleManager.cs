using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Frameworks;
using Newtonsoft.Json;
using CYDAVIK.WebServices.V1;

namespace CYDAVIK.Core.V1.Bundles
{
    public class BundleManager : MonoBehaviour
    {
        //singleton
        private static BundleManager m_instance;
        public static BundleManager instance { get { return m_instance; } }

        //name of the game object that contains this component
        private const string CONTAINER_NAME = "BundleManager";

        private void Awake()
        {
            if (m_instance != null)
            {
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(gameObject);
            m_instance = this;
        }

        public static BundleManager Create()
        {
            GameObject go = new GameObject(CONTAINER_NAME);
            BundleManager ds = go.AddComponent<BundleManager>();
            return ds;
        }
    }    
    
    [System.Serializable]
    public class BundlePackageMetadata
    {
        //name
        public string m_packageName;

        //url
        public string m_url;

        //required
        public bool m_isRequired;

        //loads it async or not
        public bool m_loadAsync;

        //the order to load the assets in
        public int m_priority;

        //the expected version of the packages
        public int m_version;

        //unused
        public uint m_crc;

        //url type
        public PackageType m_packageType;

        //content type
        public BundledContentType m_bundleType;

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
