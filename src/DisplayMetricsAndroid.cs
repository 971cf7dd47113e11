/*
 * The Android screen's density (the display metrics' density, pixels per dip); 1 on other platforms.
 */
using UnityEngine;

public static class DisplayMetricsAndroid
{
	public static float density { get; private set; }

	static DisplayMetricsAndroid()
	{
		density = 1f;
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject metrics = activity.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getDisplayMetrics");
			density = metrics.Get<float>("density");
		}
	}
}
