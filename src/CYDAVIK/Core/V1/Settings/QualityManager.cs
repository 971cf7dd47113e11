/*
 * Decides from screen pixels, DPI and device model whether the app runs on a phone or a tablet,
 * sorts the screen into a standard aspect-ratio bucket and picks fixed safe margins for web views.
 * GetDeviceType trusts the model name for iOS phones and otherwise relies on GetDisplaySize, which
 * uses GetAspectEnum and GetAspectRatioDimensions to estimate the diagonal in inches. Every member
 * is static and reads Screen and SystemInfo on each call, so results follow rotation and
 * resolution changes with no cached state. QualitySetting holds a named DPI range for inspector
 * setup.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CYDAVIK.Core.V1.Audio;
using CYDAVIK.Core.V1.Scenes;

namespace CYDAVIK.Core.V1.Settings
{
	/// <summary>
	/// QualityManager - Detects device type, display size and aspect ratio for the current application.
	/// </summary>
	public class QualityManager : MonoBehaviour {

        /// <summary>
        /// Diagonal in inches from which GetDeviceType reports TABLET; the test is inclusive, so
        /// exactly 5.7 already counts as a tablet.
        /// </summary>
        const float PHONE_MAX_SIZE = 5.7f;
        
        /// <summary>
        /// Each ratio is long side over short side: 18.5 / 9 ≈ 2.0556 and 19 / 9 ≈ 2.111.
        /// </summary>
        private const float RATIO_18half_9 = 2.0555556f;
        private const float RATIO_16_9 = 1.77777778f;
        private const float RATIO_16_10 = 1.6f;
        private const float RATIO_3_2 = 1.5f;
        private const float RATIO_4_3 = 1.3333334f;
        private const float RATIO_19_9 = 2.111F;

        /// <summary>
        /// A 2:1 cutoff shared by IsWidePhone and the web-view margins: an 18.5:9 screen (2.056)
        /// passes, a 16:9 screen (1.778) does not.
        /// </summary>
        private const float WIDE_RATIO = 2f;
        

        /// <summary>
        /// The mode by which quality setting will be detected.
        /// 
        /// Either by screen resolution (PIXELS) or DPI (DPI).
        /// </summary>
        private QualityDetectionMode m_qualityDetectionMode;

        /// <summary>
        /// Configurations for the various quality settings the game supports.
        /// </summary>
        public List<QualitySetting> m_qualitySettings = new List<QualitySetting>();

        // list of iOS devices => name
        //Source https://www.theiphonewiki.com/wiki/Models
        //Source http://apiref.com/ios-9.3-framework/dtz5868158415.html
        //Source https://steamcommunity.com/app/231430/discussions/1/411531457702681852/?ctp=7#c411531457702683253
        static Dictionary<string, string> m_iOSDeviceNames = new Dictionary<string, string>(){
        {"iPhone1,1","iPhone1G GSM"},
        {"iPhone1,2","iPhone3G GSM"},
        {"iPhone2,1","iPhone3GS GSM"},
        {"iPhone3,1","iPhone4 GSM"},
        {"iPhone3,2","iPhone4 GSM Rev A"},
        {"iPhone3,3","iPhone4 CDMA"},
        {"iPhone4,1","iPhone4S"},
        {"iPhone5,1","iPhone5"},
        {"iPhone5,2","iPhone5 "},
        {"iPhone5,3","iPhone5C"},
        {"iPhone5,4","iPhone5C"},
        {"iPhone6,1","iPhone5S"},
        {"iPhone6,2","iPhone5S"},
        {"iPhone7,1","iPhone6 Plus"},
        {"iPhone7,2","iPhone6"},
        {"iPhone8,1","iPhone6s Plus"},
        {"iPhone8,2","iPhone6s"},
        {"iPhone8,4","iPhoneSE"},
        {"iPhone9,1","iPhone7 (A1660/A1779/A1780)"},
        {"iPhone9,2","iPhone7 Plus (A1661/A1785/A1786)"},
        {"iPhone9,3","iPhone7 (A1778)"},
        {"iPhone9,4","iPhone7 Plus (A1784)"},
        {"iPhone10,1","iPhone8 (A1863/A1906/A1907)"},
        {"iPhone10,4","iPhone8 (A1905)"},
        {"iPhone10,2","iPhone8 Plus (A1864/A1898/A1899)"},
        {"iPhone10,5","iPhone8 Plus (A1897)"},
        {"iPhone10,3","iPhone X (A1865/A1902)"},
        {"iPhone10,6","iPhone X (A1901)"},
        {"iPhone11,2","iPhone XS (A2100/A2098/A2097/A1920)"},
        {"iPhone11,4","iPhone XS Max (A2104)"},
        {"iPhone11,6","iPhone XS Max (A2102/A2101/A1921)"},
        {"iPhone11,8","iPhone XR (A2108/A2106/A2105/A1984)"},
        // iPod Touch
        {"iPod1,1","iPod 1G"},
        {"iPod2,1","iPod 2G"},
        {"iPod3,1","iPod 3G"},
        {"iPod4,1","iPod 4G"},
        {"iPod5,1","iPod 5G"},
        {"iPod7,1","iPod 6G"},
        // iPad
        {"iPad1,1","iPad WiFi"},
        {"iPad2,1","iPad2 WiFi"},
        {"iPad2,2","iPad2 GSM"},
        {"iPad2,3","iPad2 CDMAV"},
        {"iPad2,4","iPad2 CDMAS"},
        {"iPad2,5","iPad Mini WiFi"},
        {"iPad2,6","iPad Mini WiFi + Cellular"},
        {"iPad2,7","iPad Mini WiFi + Cellular MM"},
        {"iPad3,1","iPad3 WiFi"},
        {"iPad3,2","iPad3 CDMA"},
        {"iPad3,3","iPad3 GSM"},
        {"iPad3,4","iPad4 WiFi"},
        {"iPad3,5","iPad4 GSM"},
        {"iPad3,6","iPad4 GSM+CDMA"},
        {"iPad4,1","iPad Air WiFi"},
        {"iPad4,2","iPad Air Cellular"},
        {"iPad4,4","iPad Mini Wifi Retina"},
        {"iPad4,5","iPad Mini Cellular Retina"},
        {"iPad4,6","iPad Mini 3 China"},
        {"iPad5,1","iPad Mini 4 Wifi"},
        {"iPad5,2","iPad Mini 4 LTE"},
        {"iPad5,3","iPad Air 2 Wifi"},
        {"iPad5,4","iPad Air 2 LTE"},
        {"iPad6,7","iPad Pro Wifi"},
        {"iPad6,8","iPad Pro Wifi + Cellular"},
        };

        /// <summary>
        /// Any result other than TABLET, including the PHONE default, yields "Phone".
        /// </summary>
        public static string DeviceTypeString
        {
            get {
                string tabletString = "Tablet";
                string phoneString = "Phone";
                HandheldType p_deviceType = GetDeviceType();

                if(p_deviceType == HandheldType.TABLET)
                {
                    return tabletString;
                }
                else
                {
                    return phoneString;
                }
            }
        }

        /// <summary>
        /// Checks only the long-to-short ratio, not the device type: 2436 x 1125 gives 2.165 and is
        /// wide, 1920 x 1080 gives 1.778 and is not.
        /// </summary>
        public static bool IsWidePhone {
            get {
                return GetAspectRatio() >= WIDE_RATIO;
            }
        }

        [System.Obsolete("Please use IsWidePhone")]
        public static bool IsWideScreen() {
            return IsWidePhone;
        }

        /// <summary>
        /// Gets the quality index for the device.
        /// </summary>
        /// <returns>The quality index.</returns>
        /// <param name="mode">Mode.</param>
		public static int GetQualityIndex(QualityDetectionMode mode = QualityDetectionMode.DPI) {
            return 0;
		}

		/// <summary>Returns the display size, in inches, of the device.</summary>
		/// <returns>The display size, in inches, of the device.</returns>
		public static float GetDisplaySize()
		{
            // Determine the screen's aspect ratio by comparing the dimensions of our screen to the dimensions of the standard
            // aspect ratio for this screen. Transform our dimensions into the coordinate space of the standard aspect ratio.
            float h = Mathf.Min(Screen.width, Screen.height);
            // Sides are taken as short and long so orientation does not change the result.
            float w = Mathf.Max(Screen.width, Screen.height);
            // A screen in the UNKNOWN bucket gets zero standard dimensions, so the divisions below
            // give infinity and GetDeviceType reports TABLET.
            Vector2 standardDims = GetAspectRatioDimensions(GetAspectEnum());
            float h_s = Mathf.Min(standardDims.x, standardDims.y);
            float w_s = Mathf.Max(standardDims.x, standardDims.y);
            Vector2 standardDimsInch = GetAspectRatioDimensions(AspectRatio.WIDE_16_9);
            float h_init = Mathf.Min(standardDimsInch.x, standardDimsInch.y);
            float w_init = Mathf.Max(standardDimsInch.x, standardDimsInch.y);

            // The short side is scaled by 9 over the bucket's short side and the long side by 16
            // over its long side, putting the screen in 16:9 proportions; for a 16:9 screen both
            // factors are 1.
            float h_trans = h * h_init / h_s;
            float w_trans = w * w_init / w_s;

            // Now, calculate the diagonal of our device from the standard dimensions of the aspect ratio
            float diagInch = Mathf.Sqrt(Mathf.Pow(h_trans, 2) + Mathf.Pow(w_trans, 2));
            // Example: 1920 x 1080 at 441 DPI stays 1080 and 1920, the diagonal is about 2203
            // pixels, and 2203 / 441 ≈ 5.0 inches, a phone. Unity reports Screen.dpi as 0 when
            // unknown, and the float division then gives infinity.
            float dpi = Screen.dpi;
            float diagInInches = diagInch / dpi;

            return diagInInches;
		}

        /// <summary>
        /// Turns an iOS model identifier such as "iPhone10,3" into its readable name; identifiers
        /// missing from the table and all non-iOS model strings come back unchanged.
        /// </summary>
        public static string GetRealDeviceName() {
            string deviceName = SystemInfo.deviceModel;

            if (m_iOSDeviceNames.ContainsKey(deviceName)) {
                
                deviceName = m_iOSDeviceNames[deviceName];
            }

            return deviceName;
        }

        /// <summary>
        /// On iOS a lower-cased name containing "phone" returns PHONE at once, which also catches
        /// identifiers missing from the table, since "iPhone12,1" comes back raw and still contains
        /// "phone". iPads, iPods and all other platforms fall through to the size test.
        /// </summary>
        public static HandheldType GetDeviceType() {
            HandheldType deviceType = HandheldType.PHONE;
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                string s_nameOfIOSDevice = GetRealDeviceName().ToLower();

                if (s_nameOfIOSDevice.Contains("phone")) {
                    return HandheldType.PHONE;
                }

                
            }
            
            float size = GetDisplaySize();

            if (size >= PHONE_MAX_SIZE) {
                deviceType = HandheldType.TABLET;
            }

            return deviceType;
        }

		/// <summary>Gets the major version for the iOS operating system.</summary>
		/// <returns>The major version for the iOS operating system.</returns>
		public static int GetIOSMajorVersion()
		{
            // -1 off iOS lets callers tell "not iOS" from a parsed version.
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                return -1;
            }

            int major;

            string version = SystemInfo.operatingSystem;

            // clean up extra info at end of the string
            version = version.Replace("iOS ", string.Empty);
            // For "iOS 12.1.4" the prefix is stripped and everything from the first dot dropped,
            // leaving "12"; with no dot, as in "iOS 13", the whole rest is parsed. A failed parse
            // leaves major at 0.
            int decimalLocation = version.IndexOf(".");
            if (decimalLocation > 0) {
                version = version.Substring(0, decimalLocation);
            }

            // convert to int
            int.TryParse(version, out major);

            return major;
		}

        /// <summary>
        /// Gets the aspect.
        /// 
        /// Obsolete. Please use Aspect ratio instead.
        /// </summary>
        /// <returns>The aspect.</returns>
        /// <param name="camera">Camera.</param>
        [System.Obsolete("Please use GetAspectEnum instead")]
        public static AspectRatio GetAspect(Camera camera = null) {
            return GetAspectEnum(camera);
        }

        /// <summary>
        /// Gets the true aspect.
        /// 
        /// Obsolete. Please use Aspect ratio instead.
        /// </summary>
        /// <returns>The true aspect.</returns>
        /// <param name="camera">Camera.</param>
        [System.Obsolete("Please use GetAspectEnum instead")]
        public static AspectRatio GetTrueAspect(Camera camera = null) {
            return GetAspectEnum(camera);
        }

        /// <summary>
        /// Gets the aspect ratio enum.
        /// </summary>
        /// <returns>The aspect.</returns>
        /// <param name="camera">Camera.</param>
        public static AspectRatio GetAspectEnum(Camera camera = null) {
            float width = (float)Screen.width;
            float height = (float)Screen.height;

            // Inverting ratios below 1 makes portrait and landscape give the same long-over-short
            // value.
            float aspectRatio = height / width;

            if (aspectRatio < 1) {
                aspectRatio = 1f / aspectRatio;
            }

            float epsilon = 0.02f;

            // Buckets run from widest to narrowest because each test is "at least", so the first
            // hit is the nearest bucket at or below the ratio, with 0.02 letting a slightly
            // narrower screen snap up. 2340 x 1080 (2.167) is 19:9, 2960 x 1440 (2.056) is 18.5:9,
            // 1280 x 800 is 16:10, 2224 x 1668 is 4:3, and anything below about 1.313 is UNKNOWN.
            if (RoughlyGreaterThanOrEqual(aspectRatio, RATIO_19_9, epsilon))
            {
                return AspectRatio.WIDE_19_9;
            }

            if (RoughlyGreaterThanOrEqual(aspectRatio, RATIO_18half_9, epsilon)) {
                return AspectRatio.WIDE_18half_9;
            }

            if (RoughlyGreaterThanOrEqual(aspectRatio, RATIO_16_9, epsilon)) {
                return AspectRatio.WIDE_16_9;
            }

            if (RoughlyGreaterThanOrEqual(aspectRatio, RATIO_16_10, epsilon)) {
                return AspectRatio.WIDE_16_10;
            }

            if (RoughlyGreaterThanOrEqual(aspectRatio, RATIO_3_2, epsilon)) {
                return AspectRatio.STANDARD_3_2;
            }

            if (RoughlyGreaterThanOrEqual(aspectRatio, RATIO_4_3, epsilon)) {
                return AspectRatio.STANDARD_4_3;
            }

            return AspectRatio.UNKNOWN;
        }

        /// <summary>
        /// Gets the device's aspect ratio (longer side divided by shorter side).
        /// </summary>
        /// <returns>The device's aspect ratio.</returns>
        public static float GetAspectRatio() {
            // Same long-over-short ratio as GetAspectEnum but not bucketed; a 1080 x 2340 portrait
            // screen gives 2.167.
            float width = (float)Mathf.Max(Screen.width, Screen.height);
            float height = (float)Mathf.Min(Screen.width, Screen.height);

            return (width / height);
        }        

        /// <summary>
        /// Gets the aspect ratio dimensions.
        /// 
        /// The first (x) entry will be the wider value. The second (y) entry will be the smaller value.
        /// </summary>
        /// <returns>The aspect ratio dimensions.</returns>
        /// <param name="aspectRatio">Aspect ratio.</param>
        public static Vector2 GetAspectRatioDimensions(AspectRatio aspectRatio) {
            switch (aspectRatio) {
                case AspectRatio.WIDE_19_9:
                    return GetDimensionsFromValues(19, 9);
                case AspectRatio.WIDE_16_9:
                    return GetDimensionsFromValues(16, 9);
                case AspectRatio.WIDE_16_10:
                    return GetDimensionsFromValues(16, 10);
                case AspectRatio.STANDARD_3_2:
                    return GetDimensionsFromValues(3, 2);
                case AspectRatio.STANDARD_4_3:
                    return GetDimensionsFromValues(4, 3);
                case AspectRatio.WIDE_18half_9:
                    return GetDimensionsFromValues(18.5f, 9);
            }

            // UNKNOWN and any value without a case fall through to a zero vector.
            return GetDimensionsFromValues(0, 0);
        }

        /// <summary>
        /// Gets the dimensions from values.
        /// 
        /// The larger value will always be the x dimension.
        /// The smaller value will always be the y dimension.
        /// </summary>
        /// <returns>The dimensions from values.</returns>
        /// <param name="first">First.</param>
        /// <param name="second">Second.</param>
        private static Vector2 GetDimensionsFromValues(float first, float second) {
            // Max and Min make argument order irrelevant: (9, 16) and (16, 9) both give (16, 9).
            float width = Mathf.Max(first, second); // width
            float height = Mathf.Min(first, second); // height

            return new Vector2(width, height);
        }

        /// <summary>
        /// Checks whether a is greater than b by more than epsilon.
        /// </summary>
        /// <returns><c>true</c>, if a is greater than b plus epsilon, <c>false</c> otherwise.</returns>
        /// <param name="a">The value to compare.</param>
        /// <param name="b">The value to compare against.</param>
        /// <param name="epsilon">Epsilon.</param>
        private static bool RoughlyGreaterThan(float a, float b, float epsilon = 0.02f) {
            return (a > b + epsilon);
        }

        /// <summary>
        /// Checks whether a is greater than or equal to b within epsilon.
        /// </summary>
        /// <returns><c>true</c>, if a is at least b minus epsilon, <c>false</c> otherwise.</returns>
        /// <param name="a">The value to compare.</param>
        /// <param name="b">The value to compare against.</param>
        /// <param name="epsilon">Epsilon.</param>
        private static bool RoughlyGreaterThanOrEqual(float a, float b, float epsilon = 0.02f) {
            // With the default tolerance, 1.76 passes against 16:9 (1.7778) because 1.76 ≥ 1.7578.
            return (a >= b - epsilon);
        }

        public static Vector4 GetSafeAreaMarginsForWebviews() {
            Vector4 safeMargins = Vector4.zero;

            float aspectRatio = GetAspectRatio();

            // Screens narrower than 2:1 always get zero margins.
            if (aspectRatio < WIDE_RATIO) {
                // only apply safe area to wide screen devices
                return safeMargins;
            }

            // The margins are fixed constants, not values read from Screen.safeArea; orientations
            // other than these three, such as PortraitUpsideDown, keep zero margins.
            if (Screen.orientation == ScreenOrientation.Portrait) {
                safeMargins = new Vector4(0f, 44f, 0f, 44f);
            } else if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                safeMargins = new Vector4(44f, 0f, 44f, 23f);
            }

            return safeMargins;
        }

        /// <summary>
        /// The cutoff is strict, so exactly 1024 MB is not low-memory; CleanPersistentContainer
        /// applies its own 500 and 2000 MB thresholds rather than this method.
        /// </summary>
        public static bool isLowMemDevice()
        {
			//SystemInfo.systemMemorySize returns 512, 1024, 2048, etc - this is RAM in MB and an int
			return (SystemInfo.systemMemorySize < 1024); //1GB
        }        
    }

    /// <summary>
    /// Serializable so QualityManager's public m_qualitySettings list can be edited in the Unity
    /// inspector.
    /// </summary>
    [System.Serializable]
	public class QualitySetting
	{
		/// <summary>
		/// The quality identifier.
		/// 
		/// Used for asset auto-downloader to identify which asset pack to fetch. 
		/// Should match the names of the quality levels set in the Quality Settings.
		/// </summary>
		public string m_identifier = string.Empty;

        /// <summary>
        /// The minimum DP.
        /// </summary>
        public int m_minDpi;

        /// <summary>
        /// The max dpi.
        /// </summary>
        public int m_maxDpi = 1;		
	}
}
