using System;
using System.Collections.Generic;
using CYDAVIK.Core.V1.AppData;


public static class EnumerateAppsUtils
{
	/**
	* @brief	Net Endpoints
	* @note		Add new native or external endpoint names here
	* @return	'string'
	*
	*/
	public const string ENUMERATE_APPS_ENDPOINT = "constellation_app_enumerate_apps";
	public const string GET_APP_INFO = "constellation_app_get_app_info";

	/**
	 * @brief	Bundle Strings
	 * @note	Add new native or external App bundles here
	 * @return	'string'
	 *
	 */

	//App bundles:
	public const string DALNETIA = "cydavik.dalnetia.com";
	public const string MASTERING_MATH = "cydavik.masteringmath.com";
	public const string MUSIC_VIDEOS = "cydavik.musicvideos.com";
	public const string ZOO = "cydavik.zoo.com";
	public const string LANGUAGE_ARTS = "cydavik.lala.com";


	/**
	 * @brief	App Icon array
	 * @note	Add the Bundle Strings you defined above here to add the native or cross-appss icon selector to the UI
	 * @return	'List'(string)
	 *
	 */
	//this array will be how we check against the app's hardcoded paths to local storage icons:
	public static readonly List<string> APPARRAY = new List<string>(){DALNETIA, MASTERING_MATH, MUSIC_VIDEOS, ZOO, LANGUAGE_ARTS};

	/**
	 * @brief	Read resulting cross-app array string
	 * @note	Check returned Python-Endpoint apps against defined app bundle strings apps
	 * @return	'bool'
	 *
	 */
	public static bool IsStringInAppList(string stringToCheck)
	{
		//Check array for string
		if (APPARRAY.Contains(stringToCheck))
		{
			return true;
		}
		
		return false;
	}

	/**
	 * @brief	String Store Conversion
	 * @note	Converts the AppData Enum to a string to pass to Python / Lambda
	 * @return	'string'
	 *
	 */
	public static string StringForAppsEnumerate(this StoreInfo storeInfo)
	{
		switch (storeInfo)
		{
		case StoreInfo.AMAZON:
			return "amazon";
		case StoreInfo.BAIDU_CN:
			return "baidu";
		case StoreInfo.GOOGLE:
			return "google";
		case StoreInfo.SAMSUNG:
			return "samsung";
		case StoreInfo.STORE360_CN:
			return "360";
		case StoreInfo.TENCENT_CN:
			return "tencent";
		case StoreInfo.WANDOUJIA_CN:
			return "wandoujia";
		case StoreInfo.XIAOMI_CN:
			return "xiaomi";
		case StoreInfo.IOS_US:
		case StoreInfo.IOS_CN:
			return "ios";
		default:
			return string.Empty;
		}
	}
}
