using UnityEngine;

namespace CYDAVIK.Assets.V2 {
    public class AssetPathConfig {

        static AssetPathConfig m_instance;
        public const string PREFABS_FOR_BUILD_ONLY_PATH = "!PrefabsForBuildOnly/";
        public AssetSourceType defaultAssetBundleSourceEditor = AssetSourceType.PREFAB_FOR_BUNDLE_ONLY;
        public AssetSourceType defaultAssetBundleSource = AssetSourceType.PREFAB_FOR_BUNDLE_ONLY;
        public string repositoryName = "unity_ela";
        public string sandboxName = "http://unity-assets.dev.example/";
        public string sandboxBranch = "PURE-971-bundle_system_cleanup";
        public string cdnName = "http://unity-assets.dev.example/";
        public string cdnBranch = "PURE-971-bundle_system_cleanup";
        public string assetBundlesFileName = "AssetBundles.json";
        public string yourGoogleDocAppLinkForErrorWithRes = "https://script.google.com/macros/s/YOUR_SCRIPT_ID/exec";

        AssetPathConfig ()
        {
            // The build's setting (Resources/AssetPathConfig) overrides the defaults above.
            TextAsset setting = Resources.Load<TextAsset>("AssetPathConfig");
            if ( setting != null )
            {
                Newtonsoft.Json.JsonConvert.PopulateObject(setting.text, this);
            }

            if ( !Application.isEditor && defaultAssetBundleSource == AssetSourceType.BUNDLE_FROM_LOCAL_REPOSITORY )
            {
                Error.V1.ErrorHandler.TrackError(
                    Error.V1.ErrorCategory.ERROR, 
                    "IncorrectBuildSetting",
                    "BUNDLE_FROM_LOCAL_REPOSITORY",
                    "You try launch mobile app with setting BUNDLE_FROM_LOCAL_REPOSITORY - it is incorrect because " +
                    "no repository in mobile platform - this option avalable ionly in editor mode ", (string)null);
            }
        }

        public string plafformFolderName {
            get {
                string folderName = "Android";
                return folderName;
            }
        }

        public string BranchInfoToString ()
        {
            return "AssetPathConfig.BranchInfo: \n defaultAssetBundleSourceEditor = " + defaultAssetBundleSourceEditor 
                + "\n defaultAssetBundleSource = " + defaultAssetBundleSource 
                + "\n sandboxName = " +  sandboxName 
                + "\n sandboxBranch = " + sandboxBranch 
                + "\n cdnName = " + cdnName 
                + "\n cdnBranch = " + cdnBranch 
                + "\n plafformFolderName = " + plafformFolderName 
                + "\n isEditor = " + Application.isEditor;
        }

        public static AssetPathConfig instance
        {
            get
            {
                if ( m_instance == null )
                {
                    m_instance = new AssetPathConfig();    
                }
                return m_instance;
            }
        }

        public void SetCurrentDefaultSource ( AssetSourceType newSource)
        {
            if ( Application.isEditor )
            {
                defaultAssetBundleSourceEditor = newSource;
            }
            else
            {
                defaultAssetBundleSource = newSource;
            }
        }

        public  AssetSourceType DetectTargetAssetsSource (AssetSourceType recomendedSource ) 
        {
            if ( recomendedSource == AssetSourceType.REGULAR )
            {
                return GetCurrentDefaultSource ();
            }

            if ( Application.isEditor )
            {
                return recomendedSource;
            }

            if ( recomendedSource == AssetSourceType.BUNDLE_FROM_LOCAL_REPOSITORY )
            { 
                Debug.LogError ( "AssetBundleSource BUNDLE_FROM_LOCAL_REPOSITORY support only for drvices  will we replaced to cdn" ); 
                return AssetSourceType.BUNDLE_FROM_CDN;
            }

            return recomendedSource;
        }

        public bool IsUnityEditor() 
        {

            bool isEditor = false;

            #if UNITY_EDITOR
            isEditor = true;
            #endif


            return isEditor;
        }

        public string GetFullAssetBundlePath(string resName, AssetSourceType targetAssetBundleSource = AssetSourceType.REGULAR)
        {
            if (targetAssetBundleSource == AssetSourceType.REGULAR)
            {
                targetAssetBundleSource = GetCurrentDefaultSource();
            }

            if (targetAssetBundleSource == AssetSourceType.PREFAB_FOR_BUNDLE_ONLY)
            {
                return "!PrefabsForBundlesOnly/" + resName;
            }

            if (targetAssetBundleSource == AssetSourceType.BUNDLE_FROM_LOCAL_REPOSITORY)
            {
                return Application.dataPath + "/../" + "AssetBundles/" + "!PrefabsForBundlesOnly/" + resName;
            }


            if (targetAssetBundleSource == AssetSourceType.BUNDLE_FROM_MY_SANDBOX)
            {
                return  sandboxName  + sandboxBranch +  "/AssetBundles/" + "!PrefabsForBundlesOnly/" + resName;
            }

            if (targetAssetBundleSource == AssetSourceType.BUNDLE_FROM_CDN)
            {
                return cdnName + cdnBranch + "/AssetBundles/" + "!PrefabsForBundlesOnly/" + resName;
            }

            if (targetAssetBundleSource == AssetSourceType.RESOURCES_ALWAYS_IN_BUILD)
            {
                return AssetPathConfig.PREFABS_FOR_BUILD_ONLY_PATH + resName;
            }

            Debug.LogError("No BundleInfoStorage for this type of assetSource = " + targetAssetBundleSource + " recomendedSource = " + targetAssetBundleSource);
            return null;
        }

        public AssetSourceType GetCurrentDefaultSource ()
        {
            if ( Application.isEditor )
            {
                return defaultAssetBundleSourceEditor;    
            }

            return defaultAssetBundleSource;
        }
    } // AssetPathConfig

}
