/*
 * Maps Unity's runtime platform to the short lower-case name the app uses for it, with both
 * desktop editors reported as iOS.
 */
using UnityEngine;


namespace CYDAVIK.Core.Platforms.V1
{
    public class PlatformInfo : MonoBehaviour
    {
        // Tells us which specifc platform we are on (i.e. Android, iOS, Standalone/PC)
        public static string GetPlatformAsString()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "android";
                case RuntimePlatform.IPhonePlayer:
                    return "ios";
                // Editor runs on macOS or Windows report the same name as an iPhone build.
                case RuntimePlatform.OSXEditor:              
                case RuntimePlatform.WindowsEditor:
                    return "ios";
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.WindowsPlayer:
                    return "standalone";
                // Linux, WebGL and any other platform get an empty string.
                default:
                    return string.Empty;
            }
        }
    }
}
