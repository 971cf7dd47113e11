/*
 * Static Android bridge for URL-scheme checks and auth-token storage, calling the Java plugin
 * class with the current activity. Both Java objects are created lazily on first use and cached in
 * static fields. The token methods do nothing off Android, while the scheme check has no platform
 * guard.
 */
using UnityEngine;
using CYDAVIK.AppSession.V1;

public class NativeWrapper
{
	private static AndroidJavaObject m_pluginObject;
	private static AndroidJavaObject m_currentActivity = null;
	/// <summary>
	/// Fetched once from UnityPlayer.currentActivity and reused on every later call.
	/// </summary>
	private static AndroidJavaObject CurrentActivity
	{
		get
		{
			if (m_currentActivity == null)
			{
				var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				m_currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			}
			return m_currentActivity;
		}
	}
	private static AndroidJavaObject PluginObject
	{
		get
		{
			if (m_pluginObject == null)
			{
				m_pluginObject = new AndroidJavaObject("com.cydavik.unityplugins.NativeWrapper");
			}
			return m_pluginObject;
		}
	}

	public static bool IsUrlSchemeValidNative(string scheme)
	{
		bool flag = PluginObject.Call<bool>("isURLSchemeValid", CurrentActivity, scheme);
		return flag;
	}

	/// <summary>
	/// Returns the plugin's token string for the given authorities, or an empty string off Android
	/// or when authorities is null.
	/// </summary>
	public static string GetTokensNative(string[] authorities = null)
	{
		string szTokenString = string.Empty;
		if (Application.platform == RuntimePlatform.Android)
		{
		    if (authorities != null)
            {
                szTokenString = PluginObject.Call<string>("getTokens", CurrentActivity, authorities);

            }
            else
            {
                Debug.LogError("GetXauthTokens: authorities were null when requesting getTokens from native Android plugin");
            }
		}
		return szTokenString;
	}

	public static void SaveTokenNative(string token)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			PluginObject.Call("saveToken", CurrentActivity, token);
		}
	}

	public static void DeleteTokenNative()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			PluginObject.Call("deleteToken", CurrentActivity);
		}
	}

	public static void DeleteAllTokensNative()
	{

	}

}
