using UnityEngine;

namespace CYDAVIK.Bundles.V2
{
    public class Utility
    {
        public const string AssetBundlesOutputPath = "AssetBundles";

        /// <summary>
        /// Name of the asset bundle platform folder for the running platform,
        /// or null if the platform is not supported
        /// </summary>
        public static string GetPlatformName()
        {
            return GetPlatformForAssetBundles(Application.platform);
        }

        private static string GetPlatformForAssetBundles(RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WebGLPlayer:
                    return "WebGL";
                case RuntimePlatform.WindowsPlayer:
                    return "Windows";
                case RuntimePlatform.OSXPlayer:
                    return "OSX";
                default:
                    return null;
            }
        }
    }
}
